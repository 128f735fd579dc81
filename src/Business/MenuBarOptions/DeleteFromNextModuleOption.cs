/*
 * Builds the delete-from-next-module button and its visibility predicate. The predicate hides the
 * item in ReadOnly mode or offline, then asks the menu manager whether the current menu has a next
 * showcase. Only after that does it accept movie, TV-show season and custom button contexts.
 * Integrator mode is not excluded here, unlike in the category and group options.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class DeleteFromNextModuleOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Modules.DeleteFromNext",
                OnClick = RootController.Instance.MenuBar.DeleteFromNextModule,
                LogoResources = "ContextualViews/icons/128x128/delete-from-next",
                IsVisible = IsVisible(context, type)
            };
        }
        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                    return false;

                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                    return false;

                //We aren't in a Menu or the Menu doesn't have a Next Menu so we don't allow that
                if (!MenuManagerComponent.Instance.IsCurrentMenuContainsNextShowcase())
                    return false;

                // Example: online, normal mode, a current menu with a next showcase and context
                // TvShowSeasonButton give true; the same state with CategoryButton gives false.
                return context == MenuBarContextsEnum.MovieButton || 
                        context == MenuBarContextsEnum.TvShowSeasonButton ||
                        context == MenuBarContextsEnum.CustomButton;
            };
        }
    }
}
