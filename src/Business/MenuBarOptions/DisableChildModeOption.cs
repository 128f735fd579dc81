/*
 * Builds the button that turns off child mode, shown in every menu bar context whenever parental
 * control is both configured and currently active. Offline state and behaviour mode are not
 * consulted, so the item can appear offline or in ReadOnly mode.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DisableChildModeOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.DisableChildMode",
                LogoResources = "ContextualViews/icons/128x128/children",
                OnClick = RootController.Instance.MenuBar.DisableChildMode,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (!ValvatroBusiness.Instance.IsParentalControlConfigured)
                    return false;

                // Parental control that is configured but inactive also hides the button, since
                // child mode is not on.
                if (!ValvatroBusiness.Instance.IsParentalControlActive)
                    return false;

                return true;
            };
        }
    }
}
