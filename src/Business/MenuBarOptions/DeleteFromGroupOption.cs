/*
 * Builds the delete-from-group button and a predicate that shows it only for movie or custom
 * buttons while the last menu is a group menu. Each call checks, in order, the online state, the
 * behaviour mode, the captured context and then the live menu manager. A failure at any step
 * returns false before the next value is read.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeleteFromGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.DeleteFromGroup",
                LogoResources = "ContextualViews/icons/128x128/delete-from-group",
                OnClick = RootController.Instance.MenuBar.DeleteFromGroup,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.Integrator ||
                    currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                //We will show the Delete from Group on MovieButton if the current menu is a Group Menu
                if (context != MenuBarContextsEnum.MovieButton &&
                    context != MenuBarContextsEnum.CustomButton)
                    return false;

                var menu = MenuManagerComponent.Instance;

                // Without a menu manager instance there is no menu to test, so the item stays
                // hidden instead of being dereferenced.
                if (menu is null)
                    return false;

                // If LastMenuComponent or its MenuModel is null, the chain yields null, which does
                // not equal GroupMenu, so the result is false.
                return menu.LastMenuComponent?.MenuModel?.Code == MenuCode.GroupMenu;
            };
        }
    }
}
