/*
 * Supplies a toggle, rather than a button, for the favourite-scenes-from-community filter. Value
 * changes go to the menu bar's handler, and IsOn is read from its IsFavouriteScenesFromCommunity
 * member. The visibility predicate hides the toggle in ChildrenSchool and HealthFacility modes.
 * Otherwise it shows the toggle only while the last opened menu is a
 * MoviesWithFavouritesScenesMenuComponent.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class FavouriteScenesFromCommunityFilterOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "SortFilter.FavouriteScenesFromCommunity",//ACTION_VIEW_FAVORITES_SCENES_FROM_COMMUNITY
                OnToggleValueChange = RootController.Instance.MenuBar.FavouriteScenesFromCommunityChanged,
                IsOn = RootController.Instance.MenuBar.IsFavouriteScenesFromCommunity,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;

                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool || 
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }

                // The type test is false when LastMenuComponent is null, so with no last menu the
                // toggle is hidden. The offline flag and the context are not checked.
                if (MenuManagerComponent.Instance.LastMenuComponent is MoviesWithFavouritesScenesMenuComponent)
                {
                    return true;
                }

                return false;
            };
        }
    }
}
