/*
 * Builds the group-playlist play button and wires it to PlayGroupPlaylist on the MenuBar that
 * exists when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class PlayGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.Play",
                LogoResources = "ContextualViews/icons/128x128/play-group",
                OnClick = RootController.Instance.MenuBar.PlayGroupPlaylist,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns false regardless of context or state, so the button is
                // never displayed.
                return false;
            };
        }
    }
}
