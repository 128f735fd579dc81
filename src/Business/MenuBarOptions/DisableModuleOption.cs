/*
 * Builds the disable-module button and a predicate that consults ModulesComponent on each call.
 * After the ReadOnly and offline checks, it hides the item when a module is focused and its
 * selected button has the Exit action. Otherwise it defers to whether the current module selection
 * is not a legacy one.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DisableModuleOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.DisableModule",
                OnClick = RootController.Instance.MenuBar.DisableModule,
                LogoResources = "ContextualViews/icons/128x128/disable-module",
                IsVisible = IsVisible(context, type)
            };
        }
        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                //If the module is focused, we cannot Disable it
                if (ModulesComponent.Instance.IsCurrentlyFocused() &&
                    ModulesComponent.Instance.GetCurrentlySelectedButton()?.Action == Valvatro.Api.Common.ModuleActionType.Exit)
                    return false;

                // This line is also reached when nothing is selected: the null-conditional above
                // yields null, which never equals Exit, so this call alone decides.
                return ModulesComponent.Instance.IsCurrentModuleSelectedNotLegacy();
            };
        }
    }
}
