/*
 * Supplies the force media info button, bound to the menu bar's ForceMediaInfo handler. The
 * visibility predicate hides it offline or in ReadOnly mode. Otherwise it shows the button only
 * for TV show episode buttons and for movie or custom synopsis contexts.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ForceMediainfoOption : IMenuBarOption
    {
        /// <summary>
        /// A new item is built on each call; only IsVisible stays live, through the context
        /// captured by the returned lambda.
        /// </summary>
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.ForceMediaInfo",
                LogoResources = "ContextualViews/icons/128x128/force-media-info",// ACTION_FORCE_MEDIAINFO
                OnClick = RootController.Instance.MenuBar.ForceMediaInfo,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                // Plain media buttons are not listed here. For example, MediaButton gives false
                // while TVShowEpisodeButton gives true.
                switch (context)
                {
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.CustomSynopsis:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
