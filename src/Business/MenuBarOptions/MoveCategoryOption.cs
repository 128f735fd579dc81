/*
 * Supplies the move-category button, bound to the menu bar's MoveCategory handler. Its predicate
 * hides the button offline and in ChildrenSchool or HealthFacility modes, and accepts only the
 * CategoryButton context. It then calls IsCategoryMoveAvailableWithThisSortingMethod, which looks
 * up the sort stored for the last opened menu in FilteringAndSortingHelper. Moving is offered only
 * when that menu has no sort set or sorts by position.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MoveCategoryOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CustomCategory.MoveCategory",
                LogoResources = "ContextualViews/icons/128x128/move-a-category",//ACTION_MOVE_MEDIA_CATEGORY
                OnClick = RootController.Instance.MenuBar.MoveCategory,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }

                switch (context)
                {
                    case MenuBarContextsEnum.CategoryButton:
                        if (IsCategoryMoveAvailableWithThisSortingMethod())
                        {
                            return true;
                        }
                        return false;
                    default:
                        return false;
                }
            };
        }

        /// <summary>
        /// Uses the name of the last opened menu as the lookup key. A missing entry leaves
        /// sortValue null, which counts as no sort and returns true.
        /// </summary>
        private bool IsCategoryMoveAvailableWithThisSortingMethod()
        {
            string sortValue = null;

            if (FilteringAndSortingHelper.MenuSortAndFiltersByMenuName.ContainsKey(MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel?.Name.ToString()))
            {
                sortValue = FilteringAndSortingHelper.MenuSortAndFiltersByMenuName[MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Name.ToString()].Sort;
            }

            // Examples: a blank Sort gives true, a Sort equal to the string form of
            // SortMethods.ByPosition gives true, and any other sort value gives false.
            if (string.IsNullOrWhiteSpace(sortValue) || sortValue == SortMethods.ByPosition.ToString())
            {
                return true;
            }

            return false;
        }
    }
}
