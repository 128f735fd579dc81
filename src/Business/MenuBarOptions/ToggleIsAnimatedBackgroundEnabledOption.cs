/*
 * Builds the toggle that reports changes to the menu bar's IsAnimatedBackgroundEnabledValueChanged
 * handler, with IsOn taken from IsAnimatedBackgroundEnabled. Visibility chains four checks in
 * order, and each one can hide the toggle: offline state, animated-background availability from
 * ValvatroController, behaviour mode, then context.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ToggleIsAnimatedBackgroundEnabledOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "ContextMenu.ToggleIsAnimatedBackgroundEnabled",
                OnToggleValueChange = RootController.Instance.MenuBar.IsAnimatedBackgroundEnabledValueChanged,
                IsOn = RootController.Instance.MenuBar.IsAnimatedBackgroundEnabled,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                // Availability is queried from the AnimatedBackgroundManager on every evaluation
                // rather than when the item is built.
                if (!ValvatroController.Instance.AnimatedBackgroundManager.IsAnimatedBackgroundsAvailable()) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Only ReadOnly blocks it here; FullReadOnly and Integrator continue to the
                // context test.
                if (mode == ValvatroBehaviourModeEnum.ReadOnly) return false;

                // Shown only on the episode and movie synopsis contexts; button contexts and all
                // others hide it.
                switch (context)
                {
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.MovieSynopsis:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
