/*
 * Supplies the multiple-selection button for adding items to a group, bound to the menu bar's
 * MultipleAddToGroup handler. Its predicate hides the button offline and in ChildrenSchool or
 * HealthFacility modes. After that it is shown for the CustomGroupButton context or, in any other
 * context, when the last opened menu has the Groups code.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;
using Valvatro.Api.Common;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MultipleAddToGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.AddToGroup",
                LogoResources = "ContextualViews/icons/128x128/multiple-add",// ACTION_MULTIPLE_MEDIAS_GROUP_ADD
                OnClick = RootController.Instance.MenuBar.MultipleAddToGroup,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }                     
                           
                // The context test comes first and needs no menu lookup. For example,
                // CategoryButton while the Groups menu is last opened still gives true through the
                // second test.
                if (context == MenuBarContextsEnum.CustomGroupButton)
                    return true;
                // A null anywhere in the chain makes the comparison false and hides the button.
                if (MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel?.Code == MenuCode.Groups)
                {
                    return true;
                }
                return false;            
            };
        }
    }
}
