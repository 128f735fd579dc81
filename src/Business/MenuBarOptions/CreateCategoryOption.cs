/*
 * Builds the create-category button for the menu bar, along with a visibility predicate. The
 * predicate is a closure that reads the offline flag and behaviour mode each time it is called,
 * not when the item is built. The item is offered only when online, outside Integrator and
 * ReadOnly modes, and only in the search and poster views.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class CreateCategoryOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CustomCategory.CreateCategory",
                LogoResources = "ContextualViews/icons/128x128/create-category",
                OnClick = RootController.Instance.MenuBar.CreateCategory,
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

                // Example: online and in a normal mode, PosterView gives true; the same state with
                // CategoryButton falls through to false.
                if (context == MenuBarContextsEnum.SearchView || context == MenuBarContextsEnum.PosterView)
                    return true;

                return false;
            };
        }
    }
}
