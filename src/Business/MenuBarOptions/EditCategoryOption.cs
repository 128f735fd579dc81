/*
 * Builds the edit-category button and a predicate that shows it only when online, outside
 * Integrator and ReadOnly modes, and for a category button context. The predicate body matches
 * DeleteCategoryOption's, so both items are visible under the same conditions; only the label,
 * icon and click handler differ.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine.Events;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class EditCategoryOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CustomCategory.EditCategory",
                LogoResources = "ContextualViews/icons/128x128/edit-category",
                OnClick = RootController.Instance.MenuBar.EditCategory,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.Integrator ||
                    currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                // Example: online, normal mode and CategoryButton give true; SearchView in the
                // same state gives false.
                if (context == MenuBarContextsEnum.CategoryButton)
                    return true;

                return false;
            };
        }
    }
}
