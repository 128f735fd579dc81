/*
 * Builds the public subscription button wired to the menu bar's ShowSubscription handler. Its
 * visibility depends only on the current user's trial status; context, offline state and behaviour
 * mode play no part.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class ShowSubscriptionOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.ShowSubscription",
                LogoResources = "ContextualViews/icons/128x128/about-valvatro",
                OnClick = RootController.Instance.MenuBar.ShowSubscription,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Evaluated on each call, so the button appears or disappears as
            // IsCurrentUserInTrialMode changes, without rebuilding the item.
            return () => ValvatroBusiness.Instance.IsCurrentUserInTrialMode;
        }
    }
}
