/*
 * Supplies the folders manager button, bound to the menu bar's ShowFoldersManager handler. Its
 * visibility predicate does not look at the context. It hides the button in ReadOnly mode or when
 * the configuration is offline, shows it in every other case, and re-reads both values on each
 * call.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class FoldersManagerOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.FoldersManager",
                OnClick = RootController.Instance.MenuBar.ShowFoldersManager,
                LogoResources = "ContextualViews/icons/128x128/add-module",
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // ReadOnly is tested before the offline flag here; both lead to false, so the
                // order only changes which value is read first.
                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }
                
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
