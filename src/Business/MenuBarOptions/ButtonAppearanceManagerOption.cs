/*
 * Builds the button entry that opens the button appearance manager; it is visible in any context
 * while the configuration is online and the mode is neither read-only nor video remote.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class ButtonAppearanceManagerOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.ButtonAppearanceManager",
                LogoResources = @"ContextualViews/icons/128x128/appearance-of-the-covers",
                OnClick = RootController.Instance.MenuBar.ShowButtonAppearanceManager,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Each call re-reads the offline flag and the current mode, so the same item can
            // switch visibility without being rebuilt; context and item type do not change the
            // result.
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
