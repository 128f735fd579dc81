/*
 * Builds the remote-control helper button and wires it to ShowRemoteHelper on the MenuBar that
 * exists when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class RemoteHelperOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.ShowTelHelper",
                LogoResources = "ContextualViews/icons/128x128/help-rc",
                OnClick = RootController.Instance.MenuBar.ShowRemoteHelper,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate answers false in every state and context, so this button stays
                // hidden.
                return false;
            };
        }
    }
}
