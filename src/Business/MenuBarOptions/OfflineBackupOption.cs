/*
 * Builds the menu-bar button labelled for offline mode and wires it to OfflineBackup on the
 * MenuBar that exists when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class OfflineBackupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.OfflineMode",
                LogoResources = "ContextualViews/icons/128x128/offline-mode",
                OnClick = RootController.Instance.MenuBar.OfflineBackup,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns false in every context and state, so this item never
                // appears.
                return false;
            };
        }
    }
}
