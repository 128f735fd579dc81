/*
 * Builds the button that edits the categories linked to the selected media, with a predicate
 * evaluated on demand. It requires the online state and a behaviour other than Integrator or
 * ReadOnly. It then accepts nine contexts: TV show, season, episode button and episode synopsis;
 * movie button, movie in group and movie synopsis; and custom button and custom synopsis.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class EditCategoryLinksOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.EditCategoryLinks",
                LogoResources = "ContextualViews/icons/128x128/edit-related-categories",
                OnClick = RootController.Instance.MenuBar.EditCategoryLinks,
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

                // This set matches the one in DeleteMediaOption, and group, category, search and
                // poster contexts fall to the default. Example: online, normal mode and
                // MovieSynopsis give true, while CustomGroupButton gives false.
                switch (context)
                {
                    case MenuBarContextsEnum.TvShowButton:
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.TvShowSeasonButton:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButton:
                    case MenuBarContextsEnum.CustomButton:
                    case MenuBarContextsEnum.CustomSynopsis:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
