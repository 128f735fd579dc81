/*
 * Builds the button entry that opens the cache manager; it is shown in any context while online,
 * unless the mode is read-only or video remote.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class CacheManagerOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.CacheManager",
                LogoResources = @"ContextualViews/icons/128x128/clear-cache",
                OnClick = RootController.Instance.MenuBar.ShowCacheManager,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Offline is checked before the mode, so an offline configuration hides the entry
            // whatever the mode; both values are read when the predicate runs, not when the item
            // is built.
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly ||
                    currentBehaviour == ValvatroBehaviourModeEnum.VideoRemote)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
