/*
 * Builds the delete-media button and a predicate that shows it for individual media items. On each
 * call the predicate reads the offline flag and behaviour mode. It then matches the captured
 * context against a fixed set of movie, TV-show and custom contexts, covering buttons and synopses
 * alike.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeleteMediaOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.Delete",
                LogoResources = "ContextualViews/icons/128x128/delete-the-media",
                OnClick = RootController.Instance.MenuBar.DeleteSelected,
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

                // Nine contexts are accepted, and all others fall to the default and keep the item
                // hidden. Those others include category, favourite-scene, search, poster and
                // CustomGroupButton, the context DeleteGroupOption accepts for the same
                // DeleteSelected handler.
                switch (context)
                    {
                        case MenuBarContextsEnum.MovieButton:
                        case MenuBarContextsEnum.TvShowButton:
                        case MenuBarContextsEnum.TvShowSeasonButton:
                        case MenuBarContextsEnum.TVShowEpisodeButton:
                        case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                        case MenuBarContextsEnum.MovieButtonInGroup:
                        case MenuBarContextsEnum.MovieSynopsis:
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
