/*
 * Builds the rescrape button, wired to ReScrapSelected, with a predicate that is evaluated on
 * every call. The offline status is checked first, then the behaviour mode, then the context
 * captured when the item was built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    /// <summary>
    /// Rescrape button, hidden in the read-only modes.
    /// </summary>
    class RescrapOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.Scrap",
                LogoResources = "ContextualViews/icons/128x128/rescrap",
                OnClick = RootController.Instance.MenuBar.ReScrapSelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // An offline configuration hides the button before the mode is even read.
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                // Both ReadOnly and FullReadOnly hide the button; any other mode falls through to
                // the context check.
                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                // TV show buttons are accepted here alongside episode and movie buttons and
                // synopses. The in-module button contexts are not, so this set differs from the
                // one used by the Ongoing and Play options.
                switch (context)
                {
                    case MenuBarContextsEnum.TvShowButton:
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
