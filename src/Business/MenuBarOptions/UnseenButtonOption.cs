/*
 * Builds the context-menu button that calls the menu bar's UnseenSelected handler, and decides
 * when that button appears. GetMenuBarItem fills a MenuBarItem with a label key, an icon path and
 * the handler read from RootController at build time, then attaches the predicate from IsVisible.
 * That predicate is a closure over the context, so it reads the offline flag and behaviour mode
 * from ValvatroBusiness each time it runs, not when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class UnseenButtonOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.UnSeen",
                LogoResources = "ContextualViews/icons/128x128/state-unseen",
                OnClick = RootController.Instance.MenuBar.UnseenSelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Offline state and either read-only mode are checked before the context, so they
                // hide the button in every context.
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly) return false;

                // Only the ten listed item and synopsis contexts show it; any other value falls to
                // default and hides it.
                switch (context)
                {
                    case MenuBarContextsEnum.TvShowButton:
                    case MenuBarContextsEnum.CustomGroupButton:
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.TvShowSeasonButton:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButtonInGroup:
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
