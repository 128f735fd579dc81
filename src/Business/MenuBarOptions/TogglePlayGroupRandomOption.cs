/*
 * Builds the toggle that reports changes to the menu bar's GroupPlaylistRandomChanged handler,
 * with IsOn taken from IsGroupPlaylistRandom when GetMenuBarItem runs.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class TogglePlayGroupRandomOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "Groups.PlayRandom",
                OnToggleValueChange = RootController.Instance.MenuBar.GroupPlaylistRandomChanged,
                IsOn = RootController.Instance.MenuBar.IsGroupPlaylistRandom,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Returns false whatever the context, item type or application state, so the toggle
            // stays hidden wherever visibility is checked.
            return () => false;
        }
    }
}
