/*
 * Builds the scrap-errors entry and routes clicks to ScasErrorLoaderShow. It uses its own
 * ScrapErrors item type rather than a plain button, so whatever renders the bar can treat it
 * differently.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ScrapErrorsOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.ScrapErrors,
                Label = "MainToScrap.Empty",
                LogoResources = "ContextualViews/icons/128x128/x-to-identify",
                OnClick = RootController.Instance.MenuBar.ScasErrorLoaderShow,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Visibility ignores the context. The entry shows whenever the configuration is online
            // and the behaviour mode is neither ReadOnly nor FullReadOnly.
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }
                return true;
            };
        }
    }
}
