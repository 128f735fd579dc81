/*
 * Builds the settings button wired to the menu bar's ShowSettings handler. Visibility ignores both
 * the context and the item type, so the same state rules apply wherever the menu bar places it.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SettingsOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.Settings",
                LogoResources = "ContextualViews/icons/128x128/settings",
                OnClick = RootController.Instance.MenuBar.ShowSettings,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Offline, Integrator or ReadOnly hides it; any other mode, FullReadOnly included,
                // shows it. These checks rerun each time the closure is called.
                if (mode == ValvatroBehaviourModeEnum.Integrator || mode == ValvatroBehaviourModeEnum.ReadOnly) return false;

                return true;
            };
        }
    }
}
