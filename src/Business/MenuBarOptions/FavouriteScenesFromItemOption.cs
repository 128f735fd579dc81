/*
 * Supplies the button that shows the favourite scenes of the selected item, bound to the menu
 * bar's ShowFavouriteScenesFromItem handler. Visibility is decided on each call. The button is
 * hidden offline and in ChildrenSchool or HealthFacility modes, and it is limited to the media,
 * custom module and Scas media button contexts. Within those, it depends on the container of the
 * Button that is the menu bar context's source.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class FavouriteScenesFromItemOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.FavouriteScenesFromItem",
                LogoResources = "ContextualViews/icons/96x96/scenes-favorites",//ACTION_VIEW_FAVORITES_SCENES
                OnClick = RootController.Instance.MenuBar.ShowFavouriteScenesFromItem,
                IsVisible = IsVisible(context, type),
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

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;

                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool || 
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }

                switch (context)
                {
                    case MenuBarContextsEnum.MediaButton:
                    case MenuBarContextsEnum.CustomModuleButton:
                    case MenuBarContextsEnum.ScasMediaButton:
                        return IsAvailableForThisMedia();
                    default:
                        return false;
                }
            };
        }

        /// <summary>
        /// Returns false when the source is not a Button, when its Container is null, or when the
        /// Container starts with Blu-ray, DVD or HD DVD (case-sensitive prefix checks). Any other
        /// container gives true.
        /// </summary>
        private bool IsAvailableForThisMedia ()
        {
            Button button = RootController.Instance.MenuBar.Context.Source as Button;

            // This test must come before the DVD test, since a Blu-ray container would otherwise
            // pass that test and return true.
            if ( button?.Container?.StartsWith("Blu-ray") == true)
                return false;

            // With a null button or Container each ?. yields null, and null == false is false, so
            // the else branch hides the item. HD DVD needs its own test because it does not start
            // with DVD; for example, an MKV container gives true.
            if ((button?.Container?.StartsWith("DVD") == false) && (button?.Container?.StartsWith("HD DVD") == false))
            {
                return true;
            }
            else
                return false;
        }
    }
}
