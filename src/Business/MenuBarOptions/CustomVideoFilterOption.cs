/*
 * Builds a toggle that switches the custom-video filter, taking its on state and change handler
 * from the menu bar controller. Visibility depends only on the last entry of the
 * MenuManagerComponent menu list. That menu must exist, must allow its buttons to be filtered, and
 * must not be the menu of tags added by the user.
 */
using System;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine.Events;
using System.Linq;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class CustomVideoFilterOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "SortFilter.CustomVideo",
                OnToggleValueChange = RootController.Instance.MenuBar.CustomVideoValueChanged,
                IsOn = RootController.Instance.MenuBar.IsCustomVideoOn,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return () =>
            {
                // LastOrDefault returns null when the menu list is empty, so having no open menu
                // hides the toggle instead of throwing.
                var lastMenuComponent = MenuManagerComponent.Instance.Menus.LastOrDefault();
                //Menu Component doesn't exist
                if (lastMenuComponent == null)
                    return false;

                //Menu can't filter
                if (!lastMenuComponent.CanFilterButtons)
                    return false;

                //It's the Personal menu
                if (lastMenuComponent.MenuModel.Name == MenuName.TagsAddedByUser)
                    return false;
            
                // Example: the last menu can filter and has any name other than TagsAddedByUser,
                // so the toggle is shown.
                return true;
            };
        }
    }
}
