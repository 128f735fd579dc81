/*
 * Supplies the multiple-selection button for adding the selected items for children, bound to the
 * menu bar's MultipleAddForChildrenOperation handler. Its predicate ignores the context. It hides
 * the button offline, in ChildrenSchool or HealthFacility modes, and while the last opened menu
 * has the ParentalControl code, and shows it otherwise.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class MultipleAddForChildrenOperationOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.MultipleAddForChildrenOperation",
                LogoResources = "ContextualViews/icons/128x128/multiple-selection-add-children",
                OnClick = RootController.Instance.MenuBar.MultipleAddForChildrenOperation,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if(ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }
                // If the menu manager, its last menu or that menu's model is null, the comparison
                // is false and the button stays visible. Unlike the matching remove option, this
                // one does not require parental control to be configured.
                if (MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel?.Code == MenuCode.ParentalControl)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
