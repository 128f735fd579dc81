/*
 * Supplies the multiple-selection button for removing items for children, bound to the menu bar's
 * MultipleRemoveForChildrenOperation handler. Its predicate ignores the context and applies four
 * tests in order, each of which hides the button. The tests are an offline configuration,
 * ChildrenSchool or HealthFacility mode, the last opened menu having the ParentalControl code, and
 * parental control not being configured.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class MultipleRemoveForChildrenOperationOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.MultipleRemoveForChildrenOperation",
                LogoResources = "ContextualViews/icons/128x128/multiple-selection-remove-children",
                OnClick = RootController.Instance.MenuBar.MultipleRemoveForChildrenOperation,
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
                // A null menu manager, last menu or model makes this comparison false, so the
                // check passes rather than hiding the button.
                if (MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel?.Code == MenuCode.ParentalControl)
                {
                    return false;
                }
                // This test sets this option apart from the add-for-children option. With parental
                // control unconfigured, the add button can still show but this one cannot.
                if (!ValvatroBusiness.Instance.IsParentalControlConfigured)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
