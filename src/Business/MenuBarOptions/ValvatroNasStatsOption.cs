/*
 * Builds the NAS statistics button and wires it to ShowNasStats on the MenuBar that exists when
 * the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ValvatroNasStatsOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.NasStats",
                LogoResources = "ContextualViews/icons/128x128/nas-stats",
                OnClick = RootController.Instance.MenuBar.ShowNasStats,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns true regardless of context, connection or mode, so this
                // item shows wherever it is offered.
                return true;
            };
        }
    }
}
