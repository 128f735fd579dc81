/*
 * Builds the button that calls the menu bar's SetThisAsGroupPicture handler, reusing the
 * change-picture icon. Its visibility closure re-reads the offline state and behaviour mode on
 * every call and keeps the context it was given.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SetThisAsGroupPictureOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.SetThisAsGroupPicture",
                LogoResources = "ContextualViews/icons/128x128/change-the-picture",
                OnClick = RootController.Instance.MenuBar.SetThisAsGroupPicture,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Integrator and ReadOnly modes hide it before the context is considered; other
                // modes fall through.
                if (mode == ValvatroBehaviourModeEnum.Integrator || mode == ValvatroBehaviourModeEnum.ReadOnly) return false;

                // MovieButtonInGroup is the only context that shows it; in any other context the
                // closure returns false.
                switch (context)
                {
                    case MenuBarContextsEnum.MovieButtonInGroup:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
