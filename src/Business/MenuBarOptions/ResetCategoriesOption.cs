/*
 * Builds the button that resets categories, wired to ResetCategories. Its predicate rejects
 * offline and read-only states, then accepts only the two category-button contexts, one for TV
 * shows and one for movies.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ResetCategoriesOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CustomCategory.ResetCategories",
                LogoResources = "ContextualViews/icons/128x128/reset-categories",
                OnClick = RootController.Instance.MenuBar.ResetCategories,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                //No Available in OfflineMode
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                //No Available in ReadOnly Mode
                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                // The context is fixed when GetMenuBarItem runs, so an item built for a
                // MovieCategoryButton stays eligible and only the offline status or the mode can
                // hide it later.
                switch (context)
                {
                    case MenuBarContextsEnum.TvShowCategoryButton:
                    case MenuBarContextsEnum.MovieCategoryButton:
                        return true;
                    default:
                        // Every other context, including the movie and episode buttons, hides the
                        // reset button.
                        return false;
                }
            };
        }
    }
}
