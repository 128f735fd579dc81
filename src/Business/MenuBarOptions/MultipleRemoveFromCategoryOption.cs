/*
 * Supplies the multiple-selection button for removing items from a category, bound to the menu
 * bar's MultipleRemoveFromCategory handler. Its visibility rules match the add-to-category option.
 * The button is hidden offline and in ChildrenSchool or HealthFacility modes, and otherwise shown
 * only for the CategoryButton context.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MultipleRemoveFromCategoryOption : IMenuBarOption
    {
        /// <summary>
        /// OnClick and the other fields are fixed at build time; the returned IsVisible closure is
        /// the only part re-evaluated later.
        /// </summary>
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Category.RemoveFromCategory",
                LogoResources = "ContextualViews/icons/128x128/multiple-remove",// ACTION_MULTIPLE_REMOVE_FROM_CATEGORY
                OnClick = RootController.Instance.MenuBar.MultipleRemoveFromCategory,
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

                // ReadOnly mode is not tested, so CategoryButton while online in ReadOnly mode
                // gives true. Any other context gives false whatever the mode.
                switch (context)
                {
                    case MenuBarContextsEnum.CategoryButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
