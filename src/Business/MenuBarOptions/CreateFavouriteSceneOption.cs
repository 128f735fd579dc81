/*
 * Builds a button item whose click starts creating a favourite scene through the menu bar
 * controller, paired with a visibility predicate. The predicate returns false for every context
 * and state, so the item is reported hidden wherever it is listed.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class CreateFavouriteSceneOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.CreateFavouriteScene",
                LogoResources = "ContextualViews/icons/96x96/scenes-favorites-new",
                OnClick = RootController.Instance.MenuBar.CreateFavouriteScene,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return () =>
            {
                return false;
            };
        }
    }
}
