/*
 * Builds the button entry that converts a category to a video type or back, shown only on a
 * category button while online and outside read-only and video remote modes.
 */
using System;
using System.Linq;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions {
    public class CategoryToVideoTypeOption : IMenuBarOption  {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type) {
            string label = "CustomCategory.CategoryToVideoType";
            // The label is fixed at build time from the last open menu's selected button: when
            // that button reports IsVideoType the reverse wording is used, and with no menu, no
            // selection or a false flag the null-conditional chain keeps the default label.
            var menu = MenuManagerComponent.Instance.Menus.LastOrDefault();
            if (menu?.GetCurrentlySelectedButton()?.IsVideoType == true) {
                label = "CustomCategory.VideoTypeToCategory";
            }
            return new MenuBarItem {
                ItemType = MenuBarItemTypes.Button,
                Label = label,
                LogoResources = @"ContextualViews/icons/128x128/CategoryOrVideoTypeConversion",
                OnClick = RootController.Instance.MenuBar.CategoryToVideoTypeToggle,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type) {
            return () => {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) {
                    return false;
                }

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly ||
                    currentBehaviour == ValvatroBehaviourModeEnum.VideoRemote) {
                    return false;
                }
                return context == MenuBarContextsEnum.CategoryButton;
            };
        }
    }
}
