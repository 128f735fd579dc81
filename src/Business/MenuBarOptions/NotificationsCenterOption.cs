/*
 * Builds the notifications-center button for the menu bar. The button is wired to
 * ShowNotificationsCenter on the MenuBar that exists when the item is built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class NotificationsCenterOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.NotificationsCenter",
                LogoResources = "ContextualViews/icons/128x128/notification-center",
                OnClick = RootController.Instance.MenuBar.ShowNotificationsCenter,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // The predicate returns false whatever the context or state, so the item is built
                // but never shown.
                return false;
            };
        }
    }
}
