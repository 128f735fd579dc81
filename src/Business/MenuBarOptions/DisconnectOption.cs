/*
 * Builds the disconnect button and a predicate that hides it only in Integrator mode. Unlike most
 * options here, it does not read the offline flag, ReadOnly mode or the menu bar context. As a
 * result, the button stays available offline and in read-only sessions.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DisconnectOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.Disconnect",
                LogoResources = "ContextualViews/icons/128x128/logout",
                OnClick = RootController.Instance.MenuBar.Disconnect,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                //Normal manner of rendering Disconnect Button in MenuBar
                ValvatroBehaviourModeEnum currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.Integrator)
                    return false;

                // Every behaviour other than Integrator, ReadOnly included, reaches this line.
                return true;
            };
        }
    }
}
