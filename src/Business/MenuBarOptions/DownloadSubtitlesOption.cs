/*
 * Builds the button that downloads subtitles for the selected media, together with its visibility
 * predicate. The predicate hides the item offline or in ReadOnly mode, with no Integrator check.
 * It then accepts a fixed list of episode, movie and custom contexts, reading the offline flag and
 * behaviour on each call rather than when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DownloadSubtitlesOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.DownloadSubtitle",
                LogoResources = "ContextualViews/icons/128x128/download-subtitles",
                OnClick = RootController.Instance.MenuBar.DownloadSubtitleSelected,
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
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                //In movie, tvshow we don't need to say to the Team that we need subtitles
                switch (context)
                {
                    // Seven contexts are accepted. TvShowButton, TvShowSeasonButton and
                    // CustomSynopsis are not among them, so shows, seasons and custom synopses get
                    // no subtitle download, while CustomGroupButton does.
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.CustomButton:
                    case MenuBarContextsEnum.CustomGroupButton:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
