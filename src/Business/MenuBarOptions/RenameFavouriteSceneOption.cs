/*
 * Builds the button that renames a favourite scene, wired to RenameFavouriteScene. Visibility
 * follows the same offline, read-only and context checks used for playing a favourite scene. It
 * adds one more condition on the text of the source button.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class RenameFavouriteSceneOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.RenameFavouriteScene",
                LogoResources = "ContextualViews/icons/96x96/scenes-favorites-rename",
                OnClick = RootController.Instance.MenuBar.RenameFavouriteScene,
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

                if (context != MenuBarContextsEnum.FavouriteSceneButton)
                {
                    return false;
                }
                // The pattern binds the source as favoriteButton only when it is a
                // FavouriteSceneButton. A null, empty or whitespace-only Text, such as two spaces,
                // makes IsNullOrWhiteSpace true and hides the item.
                if (RootController.Instance.MenuBar.Context.Source is Valvatro.Api.Common.FavouriteSceneButton favoriteButton && string.IsNullOrWhiteSpace(favoriteButton.Text) == false)
                {
                    return true;
                }
                return false;
            };
        }
    }
}
