/*
 * Builds the toggle that reports changes to the menu bar's GroupPlaylistLoopingChanged handler,
 * with IsOn taken from IsGroupPlaylistLoop when GetMenuBarItem runs.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class TogglePlayGroupLoopOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "Groups.PlayLoop",
                OnToggleValueChange = RootController.Instance.MenuBar.GroupPlaylistLoopingChanged,
                IsOn = RootController.Instance.MenuBar.IsGroupPlaylistLoop,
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
