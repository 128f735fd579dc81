/*
 * Builds the button, labelled with the rename-group key, that calls the menu bar's UpdateGroup
 * handler. Visibility is decided lazily by the returned closure, from the offline state, the
 * behaviour mode and the captured context.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class UpdateGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.RenameGroup",
                LogoResources = "ContextualViews/icons/128x128/rename-group",
                OnClick = RootController.Instance.MenuBar.UpdateGroup,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Integrator and ReadOnly modes hide it before the context matters; FullReadOnly
                // continues to the switch.
                if (mode == ValvatroBehaviourModeEnum.Integrator || mode == ValvatroBehaviourModeEnum.ReadOnly) return false;


                // Only CustomGroupButton shows it; every other context, MovieButtonInGroup
                // included, returns false.
                switch (context)
                {
                    case MenuBarContextsEnum.CustomGroupButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
