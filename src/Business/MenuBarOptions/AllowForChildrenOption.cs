/*
 * Builds a toggle entry that marks the selected item as allowed for children. The label is fixed
 * from the context when the item is built, while visibility is a predicate evaluated again on each
 * call. The toggle's current state and its change handler both come from the menu bar controller.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class AllowForChildrenOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            string label;
            // Only custom groups and TV shows get their own wording; every other context,
            // including custom buttons, synopses and grouped movies, falls to the movie label.
            switch (context)
            {
                case MenuBarContextsEnum.CustomGroupButton:
                    label = "CrossBar.AllowGroupForChildren";
                    break;
                case MenuBarContextsEnum.TvShowButton:
                    label = "CrossBar.AllowTvShowForChildren";
                    break;
                default:
                    label = "CrossBar.AllowMovieForChildren";
                    break;
            }

            // IsOn and OnToggleValueChange are both taken from RootController.Instance.MenuBar as
            // it stands when this item is built.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = label,
                OnToggleValueChange = RootController.Instance.MenuBar.AllowForChildrenValueChanged,
                IsOn = RootController.Instance.MenuBar.IsAllowedForChildren,
                IsVisible = IsVisible(context, type)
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

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                // Eight contexts show the toggle once the offline and read-only checks pass; any
                // other context, such as a category button, hides it.
                switch (context)
                {
                    case MenuBarContextsEnum.MediaButton:
                    case MenuBarContextsEnum.TvShowButton:
                    case MenuBarContextsEnum.CustomGroupButton:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieButton:
                    case MenuBarContextsEnum.CustomButton:
                    case MenuBarContextsEnum.CustomSynopsis:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
