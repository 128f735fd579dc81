/*
 * Builds the change-picture button wired to the menu bar's SetPictureFromSagaSelected handler.
 * Visibility is not fixed when the item is built. The returned closure recomputes it on each call
 * from the offline flag, the current behaviour mode and the captured context.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SetPictureFromSagaOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.SetPictureFromSaga",
                LogoResources = "ContextualViews/icons/128x128/change-the-picture",
                OnClick = RootController.Instance.MenuBar.SetPictureFromSagaSelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Integrator and ReadOnly modes hide it; every other mode goes on to the context
                // test.
                if (mode == ValvatroBehaviourModeEnum.Integrator || mode == ValvatroBehaviourModeEnum.ReadOnly) return false;

                // MovieButtonInGroup is the only context that returns true; any other context
                // hides the button, even when online and writable.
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
