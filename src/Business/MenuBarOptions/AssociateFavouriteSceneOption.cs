/*
 * Builds the button entry that links a favourite scene to a button, shown only for a favourite
 * scene button whose text is blank, while online and in neither read-only nor video remote mode.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class AssociateFavouriteSceneOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.AssociateFavouriteScene",
                LogoResources = @"ContextualViews/icons/96x96/scenes-favorites-own",
                OnClick = RootController.Instance.MenuBar.AssociateFavouriteScene,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly ||
                    currentBehaviour == ValvatroBehaviourModeEnum.VideoRemote)
                {
                    return false;
                }

                if (context != MenuBarContextsEnum.FavouriteSceneButton)
                {
                    return false;
                }

                // The source of the menu bar's current context is read when the predicate runs; if
                // it is not a FavouriteSceneButton the as-cast yields null and the entry stays
                // hidden.
                var sceneButton = RootController.Instance.MenuBar.Context.Source as FavouriteSceneButton;
                if (sceneButton == null)
                {
                    return false;
                }

                // Null, empty or whitespace-only text shows the entry, so a text of two spaces
                // shows it and a text of A hides it.
                return string.IsNullOrWhiteSpace(sceneButton.Text);
            };
        }
    }
}
