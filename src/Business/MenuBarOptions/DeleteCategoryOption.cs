/*
 * Builds the delete-category button and a visibility predicate that checks the live offline flag
 * and behaviour mode on each call. The button appears only when online, outside Integrator and
 * ReadOnly modes, and only for a category button context. It shares these rules with
 * EditCategoryOption and differs only in label, icon and handler.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeleteCategoryOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CustomCategory.DeleteCategory",
                LogoResources = "ContextualViews/icons/128x128/delete-category",
                OnClick = RootController.Instance.MenuBar.DeleteCategory,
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

                // Any other context, such as SearchView or PosterView, ends at false below.
                if (context == MenuBarContextsEnum.CategoryButton)
                    return true;

                return false;
            };
        }
    }
}
