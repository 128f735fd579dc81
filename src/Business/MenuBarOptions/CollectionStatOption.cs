/*
 * Builds the button entry that opens the collection statistics view; its predicate returns true
 * for every context and mode, so the entry never hides itself.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class CollectionStatOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // OnClick binds ShowCollectionStat on the menu bar controller present when the item is
            // built.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.CollectionStat",
                LogoResources = @"ContextualViews/icons/128x128/collection-stats",
                OnClick = RootController.Instance.MenuBar.ShowCollectionStat,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                return true;
            };
        }
    }
}
