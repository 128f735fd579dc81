/*
 * Builds the button that deletes the personal soundtrack of the selected item. It is shown only
 * when the live source of the menu bar context is a Button carrying a soundtrack id. Visibility is
 * decided from that source rather than the captured context. Offline state and ReadOnly mode are
 * checked only once the source is known to be a Button, and Integrator mode does not hide it.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeletePersonalSoundtrackOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.DeletePersonalSoundtrack",
                LogoResources = "ContextualViews/icons/128x128/delete-soundtrack",
                OnClick = RootController.Instance.MenuBar.DeletePersonalSoundtrackForSelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (RootController.Instance.MenuBar.Context.Source is Button button)
                {
                    if (ValvatroBusiness.Instance.Configuration.IsOffline)
                        return false;

                    var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                    if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                        return false;

                    // A null or empty id hides the item; any non-empty id, even one made of
                    // spaces, shows it.
                    return !string.IsNullOrEmpty(button.PersonalSoundtrackId);
                }

                return false;
            };
        }
    }
}
