/*
 * Builds the delete-group button and a predicate that shows it only when online, outside
 * Integrator and ReadOnly modes, and for a custom group button. The click runs the same
 * DeleteSelected handler as DeleteMediaOption. The two items are kept apart only by the contexts
 * their predicates accept, and CustomGroupButton is not among the media contexts.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeleteGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.DeleteGroup",
                LogoResources = "ContextualViews/icons/128x128/delete-group",
                OnClick = RootController.Instance.MenuBar.DeleteSelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.Integrator ||
                    currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                // Every other context, CustomButton included, falls to false.
                if (context == MenuBarContextsEnum.CustomGroupButton)
                    return true;

                return false;
            };
        }
    }
}
