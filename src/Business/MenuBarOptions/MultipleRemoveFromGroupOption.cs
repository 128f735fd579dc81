/*
 * Supplies the multiple-selection button for removing items from a group, bound to the menu bar's
 * MultipleRemoveFromGroup handler. Its predicate hides the button offline and in ChildrenSchool or
 * HealthFacility modes. It then shows the button for the CustomGroupButton context or whenever the
 * last opened menu has the Groups code, the same rule the add-to-group option uses.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;
using Assets.Scripts.Components;
using UnityEngine;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MultipleRemoveFromGroupOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Groups.RemoveFromGroup",
                LogoResources = "ContextualViews/icons/128x128/multiple-remove",// ACTION_MULTIPLE_MEDIAS_GROUP_DELETE
                OnClick = RootController.Instance.MenuBar.MultipleRemoveFromGroup,
                IsVisible = IsVisible(context, type),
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

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }

                // This test runs before the menu lookup; for any other context the result depends
                // only on which menu was opened last.
                if (context == MenuBarContextsEnum.CustomGroupButton)
                    return true;
                // If the menu manager, last menu or model is null, the comparison is false and the
                // button is hidden.
                if (MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel?.Code == MenuCode.Groups)
                {
                    return true;
                }
                return false;
            };
        }
    }
}
