/*
 * Builds the sorting button that opens the menu bar's sort options. Its label is fixed when the
 * item is created, while visibility is rechecked on each call.
 */
using System.Linq;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SortOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Sort." + MenuManagerComponent.Instance.LastMenuComponent.SortMethod,
                LogoResources = "ContextualViews/icons/128x128/sorting",
                OnClick = RootController.Instance.MenuBar.ShowSortOptions,
                IsVisible = IsVisible(context, type)
            };
        }

        public System.Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // Shows only when a menu is open, that menu allows ordering, and the sort method
                // is not blank. The && chain stops at the first false test, so a missing menu is
                // never dereferenced.
                return MenuManagerComponent.Instance.Menus.LastOrDefault() != null &&
                       MenuManagerComponent.Instance.Menus.LastOrDefault().CanOrderButtons &&
                       !string.IsNullOrWhiteSpace(MenuManagerComponent.Instance.LastMenuComponent.SortMethod);
            };
        }
    }
}
