/*
 * Supplies the identification button, whose click runs the menu bar's StartScas handler. Its
 * predicate ignores the context and hides the button only when offline or in ReadOnly mode, so
 * every other context and mode shows it.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class IdentifyOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.SCRAP",
                LogoResources = "ContextualViews/icons/128x128/start-identification",// IDENTIFY
                OnClick = RootController.Instance.MenuBar.StartScas,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // Both values are re-read each time the predicate runs, so a change of mode takes
                // effect on the next check without rebuilding the item.
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
