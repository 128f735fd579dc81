/*
 * Builds the toggle that reports changes to the menu bar's UnseenValueChanged handler, with IsOn
 * taken from the menu bar's IsUnSeenOn. Visibility ignores the context argument and depends only
 * on the topmost open menu from MenuManagerComponent, read again each time the predicate runs.
 */
using System.Linq;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class UnseenFilterOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "SortFilter.Unseen",
                OnToggleValueChange = RootController.Instance.MenuBar.UnseenValueChanged,
                IsOn = RootController.Instance.MenuBar.IsUnSeenOn,
                IsVisible = IsVisible(context, type)
            };
        }

        public System.Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The last entry in Menus is treated as the current menu; with no menu open the
                // toggle hides.
                var menu = MenuManagerComponent.Instance.Menus.LastOrDefault();
                if (menu == null) return false;
                if (!menu.CanFilterButtons) return false;
                // Even a menu that allows filtering hides the toggle when it is one of these three
                // collection or group menus.
                if (menu.MenuModel.Name == MenuName.MoviesCollectionMenu ||
                    menu.MenuModel.Name == MenuName.MoviesGroupsMenu ||
                    menu.MenuModel.Name == MenuName.ShowPersonalizedMovieCollection) return false;

                return true;
            };
        }
    }
}
