/*
 * Provides the Ongoing toggle for the sort and filter part of the menu bar. Changes are routed to
 * OngoingValueChanged, and the initial state is taken from IsOnGoingOn. Visibility depends only on
 * the topmost open menu, not on the context or type arguments.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class OngoingFilterOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Toggle,
                Label = "SortFilter.Ongoing",
                OnToggleValueChange = RootController.Instance.MenuBar.OngoingValueChanged,
                IsOn = RootController.Instance.MenuBar.IsOnGoingOn,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // LastOrDefault picks the most recently opened menu; when no menus are open it
                // returns null and the toggle is hidden.
                BaseMenuComponent menu = MenuManagerComponent.Instance.Menus.LastOrDefault();
                if (menu == null)
                {
                    return false;
                }
                // The toggle is hidden for menus whose buttons cannot be filtered.
                if (menu.CanFilterButtons == false)
                {
                    return false;
                }
                // Inside the orientation, person and sorting submenus the toggle is hidden, even
                // when those menus allow filtering.
                if (menu.MenuModel.Name == Valvatro.Api.Common.MenuName.SortFilterOrientation ||
                    menu.MenuModel.Name == Valvatro.Api.Common.MenuName.SortFilterPerson ||
                    menu.MenuModel.Name == Valvatro.Api.Common.MenuName.SortFilterSorting)
                {
                    return false;
                }
                return true;
            };
        }
    }
}
