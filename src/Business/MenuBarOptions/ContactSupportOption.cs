/*
 * Builds the button entry that starts a support contact; its visibility predicate returns false in
 * every context and mode, so the item always reports itself hidden.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class ContactSupportOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Label, logo and click handler are still filled in, so only the predicate decides
            // whether the entry reports itself visible.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.ContactSupport",
                LogoResources = @"ContextualViews/icons/128x128/contact-user-support",
                OnClick = RootController.Instance.MenuBar.ContactSupport,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                return false;
            };
        }
    }
}
