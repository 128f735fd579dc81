/*
 * Builds a button wired to the menu bar's UpdateValvatro handler, with its label key and download
 * icon set when GetMenuBarItem runs.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class UpdateValvatroOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.UpdateValvatro",
                LogoResources = "ContextualViews/icons/128x128/download-update",
                OnClick = RootController.Instance.MenuBar.UpdateValvatro,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // The predicate returns false for every context, item type and application state, so
            // the item stays hidden wherever its visibility is checked.
            return () => false;
        }
    }
}
