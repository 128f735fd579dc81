/*
 * Builds the button entry that adds a module, with visibility decided lazily. The returned
 * predicate reads the current mode, the offline flag and the module focus each time it runs, so
 * one built item follows later state changes without being rebuilt.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class AddModuleOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.Add",
                OnClick = RootController.Instance.MenuBar.AddModule,
                LogoResources = @"ContextualViews/icons/128x128/add-module",
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Checks run in order and the first failing one hides the entry: read-only mode, then
            // offline configuration, then whether the modules component has focus; the context and
            // item type arguments play no part.
            return () =>
            {
                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                if (!ModulesComponent.Instance.IsCurrentlyFocused())
                {
                    return false;
                }
                return true;
            };
        }
    }
}
