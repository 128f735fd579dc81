/*
 * Builds the collection-swap button wired to the menu bar's SwapServer handler. Its visibility
 * closure ignores the context and item type and re-reads global state from ValvatroBusiness each
 * time it runs.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class SwitchCollectionOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.SwapCollection",
                LogoResources = "ContextualViews/icons/256x256/change-collection",
                OnClick = RootController.Instance.MenuBar.SwapServer,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;
                var mode = ValvatroBusiness.Instance.CurrentBehaviour;
                // Only Integrator mode is excluded here; ReadOnly and FullReadOnly still reach the
                // role check.
                if (mode == ValvatroBehaviourModeEnum.Integrator) return false;

                // Past the offline and mode checks, the button shows only when
                // IsCurrentUserAdminOrTester is true.
                return ValvatroBusiness.Instance.IsCurrentUserAdminOrTester;
            };
        }
    }
}
