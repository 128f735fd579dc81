/*
 * Supplies the move-module button, bound to the menu bar's MoveModule handler. Its predicate
 * ignores the context. It shows the button only when the mode is not ReadOnly, the configuration
 * is online and ModulesComponent reports that it currently has focus, testing in that order and
 * stopping at the first failure.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MoveModuleOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.MoveModule",
                LogoResources = "ContextualViews/icons/128x128/move-module",// ACTION_MOVE_HOME_MODULE
                OnClick = RootController.Instance.MenuBar.MoveModule,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                // This check runs last, so ModulesComponent.Instance is queried only once the mode
                // and offline tests have passed.
                if (!ModulesComponent.Instance.IsCurrentlyFocused())
                {
                    return false;
                }

                return true;
            };
        }
 
    }
}
