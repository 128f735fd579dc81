/*
 * Builds the reset-modules button, wired to ResetModules. Its predicate ignores the context and
 * instead asks whether the modules view currently has focus.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class ResetModulesOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.ResetModules",
                OnClick = RootController.Instance.MenuBar.ResetModules,
                LogoResources = "ContextualViews/icons/128x128/reset-modules",
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The mode is checked before the offline status here; both checks return false, so
                // their order does not change the result.
                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                // ModulesComponent.Instance is queried each time the predicate runs, so the button
                // follows focus as it moves.
                if (ModulesComponent.Instance.IsCurrentlyFocused() == false)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
