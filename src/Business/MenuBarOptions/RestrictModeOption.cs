/*
 * Builds the restrict-mode button and wires it to ShowRestrictMode on the MenuBar that exists when
 * the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class RestrictModeOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.RestrictMode",
                LogoResources = "ContextualViews/icons/128x128/installer-mode",
                OnClick = RootController.Instance.MenuBar.ShowRestrictMode,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns false in every context and state, so the button is never
                // shown.
                return false;
            };
        }
    }
}
