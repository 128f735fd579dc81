/*
 * Supplies the button that groups the selected item, bound to the menu bar's GroupSelected
 * handler. Its predicate runs again on each call and hides the button offline and in
 * ChildrenSchool or HealthFacility modes. Otherwise the button is shown for the five media-like
 * button contexts listed in the switch.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class GroupItemOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.GroupItem",
                LogoResources = "ContextualViews/icons/128x128/add-to-group",// ACTION_GROUP_MEDIAS
                OnClick = RootController.Instance.MenuBar.GroupSelected,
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

                // ChildrenSchool and HealthFacility both hide the button; any other mode, ReadOnly
                // included, falls through to the context test.
                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }               
                
                // These are the edit option's contexts minus TokenShowButton and EditButton. For
                // example, TokenMediaButton gives true and TokenShowButton gives false.
                switch (context)
                {
                    case MenuBarContextsEnum.MediaButton:
                    case MenuBarContextsEnum.CustomModuleButton:
                    case MenuBarContextsEnum.ScasMediaButton:
                    case MenuBarContextsEnum.FeedMediaButton:
                    case MenuBarContextsEnum.TokenMediaButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
