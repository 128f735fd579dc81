/*
 * Builds the search button. Its OnClick lambda calls SearchCoroutine with a fixed argument and
 * looks up RootController.Instance.MenuBar when clicked, not when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SearchOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                OnClick = () => RootController.Instance.MenuBar.SearchCoroutine(""),
                Label = "CrossBar.Search",
                LogoResources = "ContextualViews/icons/128x128/search",

                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns false in every state, so the search button is never shown.
                return false;
            };
        }
    }
}
