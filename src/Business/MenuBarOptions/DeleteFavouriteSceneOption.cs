/*
 * Builds the delete-favourite-scene button and a predicate that decides on demand whether to show
 * it. Beyond the usual online, non-Integrator and non-ReadOnly checks, it needs the
 * FavouriteSceneButton context. It also inspects the live source of the menu bar's current
 * context, read at call time and separate from the context captured when the item was built.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using UnityEngine.Events;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class DeleteFavouriteSceneOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.DeleteFavouriteScene",
                LogoResources = "ContextualViews/icons/96x96/scenes-favorites-delete",
                OnClick = RootController.Instance.MenuBar.DeleteFavouriteScene,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(CrossBarEnums.MenuBarContextsEnum context, CrossBarEnums.MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.Integrator ||
                    currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                if (context != CrossBarEnums.MenuBarContextsEnum.FavouriteSceneButton)
                    return false;

                // The source must be a FavouriteSceneButton whose text has a visible character. A
                // null, empty or whitespace-only text such as " " hides the button, and so does
                // any other source type.
                return RootController.Instance.MenuBar.Context.Source is FavouriteSceneButton favButton
                    && !string.IsNullOrWhiteSpace(favButton.Text);
            };
        }
    }
}
