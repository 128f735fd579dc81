/*
 * Builds the tasks entry of the menu bar, whose click shows the current tasks; it uses the Tasks
 * item kind rather than a plain button. Its predicate hides it while offline or in ReadOnly mode
 * and shows it in every other state and context, Integrator mode included.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class CurrentTasksOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Tasks,
                Label = "CrossBar.NoTasks",
                OnClick = RootController.Instance.MenuBar.ShowCurrentTasks,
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
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                return true;
            };
        }
    }
}
