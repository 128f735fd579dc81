/*
 * Builds the menu-bar button whose click goes to OnGoingSelected. Its visibility predicate
 * combines global state with the context the bar was opened for. Offline status and behaviour mode
 * are read live each time the predicate runs, while the context is fixed by the closure when
 * GetMenuBarItem runs.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    /// <summary>
    /// Button for marking a movie or episode as ongoing, hidden in the read-only modes.
    /// </summary>
    class OngoingButtonOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.OnGoing",
                LogoResources = "ContextualViews/icons/128x128/state-ongoing",
                OnClick = RootController.Instance.MenuBar.OnGoingSelected,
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

                // The context is captured when the item is built, so the answer for a given item
                // never changes because the bar moves elsewhere; only the offline and mode checks
                // can flip it.
                switch (context)
                {
                    case MenuBarContextsEnum.MovieButtonInModule:
                    case MenuBarContextsEnum.TVShowEpisodeButtonInModule:
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButton:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                        // Only movie and episode buttons and synopses qualify, including the
                        // in-module and in-group variants. TV show, category and search contexts
                        // fall to default and hide the item.
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
