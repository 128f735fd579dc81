/*
 * Supplies a trailer button bound to the menu bar's LaunchTrailerSelected handler. Its visibility
 * predicate returns false for every context and mode, so the item is built but never shown.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class LaunchTrailerSelectedOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.LaunchTrailer",
                LogoResources = "ContextualViews/icons/128x128/trailer",// ACTION_START_MOVIE_PREVIEW
                OnClick = RootController.Instance.MenuBar.LaunchTrailerSelected,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // The lambda reads neither the context nor any configuration value; it is a constant
            // false.
            return () => { return false; };
        }
    }
}
