/*
 * Builds the button that calls the menu bar's SelectShowcasedModule handler. Its visibility
 * predicate ignores the context and item type. On every call it asks whether the app is online and
 * not ReadOnly, and whether the current menu is the main menu.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SelectShowcasedModuleOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.SelectShowcasedModule",
                OnClick = RootController.Instance.MenuBar.SelectShowcasedModule,
                LogoResources = "ContextualViews/icons/128x128/add-module-in-showcase",
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Only ReadOnly blocks it here; FullReadOnly and Integrator go on to the offline
                // and main-menu checks.
                if (mode == ValvatroBehaviourModeEnum.ReadOnly) return false;
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                return MenuManagerComponent.Instance.IsCurrentMenuIsMainMenu;
            };
        }
    }
}
