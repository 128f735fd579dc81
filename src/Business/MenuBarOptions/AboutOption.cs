/*
 * Builds the button entry that opens the about view; its visibility predicate returns true for
 * every context and mode, so the entry never hides itself.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class AboutOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // OnClick binds ShowAbout on the MenuBar instance read at build time, while IsVisible
            // hands back a delegate that is only evaluated later.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.About",
                LogoResources = @"ContextualViews/icons/128x128/about-valvatro",
                OnClick = RootController.Instance.MenuBar.ShowAbout,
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
