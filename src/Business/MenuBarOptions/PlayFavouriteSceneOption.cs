/*
 * Builds the button that plays a favourite scene, wired to PlayFavouriteScene. Its predicate hides
 * the item when the app is offline or in a read-only mode. It then requires both the captured
 * context and the menu bar's current source object to be favourite-scene buttons.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class PlayFavouriteSceneOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.PlayFavouriteScene",
                LogoResources = "ContextualViews/icons/96x96/scenes-favorites-play",
                OnClick = RootController.Instance.MenuBar.PlayFavouriteScene,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                //No Available in OfflineMode
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                //No Available in ReadOnly Mode
                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                // The context alone is not enough: the source on
                // RootController.Instance.MenuBar.Context is also checked, and it is read live.
                if (context != MenuBarContextsEnum.FavouriteSceneButton)
                {
                    return false;
                }
                // The type test is false for a null source, so a FavouriteSceneButton context with
                // no source still hides the item.
                if (RootController.Instance.MenuBar.Context.Source is Valvatro.Api.Common.FavouriteSceneButton)
                {
                    return true;
                }
                return false;
            };
        }
    }
}
