/*
 * Supplies the button that enables child mode, bound to the menu bar's EnableChildMode handler.
 * Its visibility predicate ignores the context and the offline flag and looks only at parental
 * control state, which it reads again on each call.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class EnableChildModeOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.EnableChildMode",
                LogoResources = "ContextualViews/icons/128x128/children",
                OnClick = RootController.Instance.MenuBar.EnableChildMode,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // Shown only when parental control is configured but not yet active. Configured
                // and inactive gives true; unconfigured gives false whatever the active flag says.
                if (!ValvatroBusiness.Instance.IsParentalControlConfigured)
                {
                    return false;
                }

                if (ValvatroBusiness.Instance.IsParentalControlActive)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
