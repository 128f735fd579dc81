/*
 * Supplies the multiple-selection button for adding items to a category, bound to the menu bar's
 * MultipleAddToCategory handler. Its predicate re-reads the offline flag and the current mode on
 * each call, and hides the button offline or in ChildrenSchool or HealthFacility modes. In every
 * other case the button is shown only for the CategoryButton context.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class MultipleAddToCategoryOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "Category.AddToCategory",
                LogoResources = "ContextualViews/icons/128x128/multiple-add",// ACTION_MULTIPLE_ADD_TO_CATEGORY
                OnClick = RootController.Instance.MenuBar.MultipleAddToCategory,
                IsVisible = IsVisible(context, type),
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                if ( ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum behaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (behaviour == ValvatroBehaviourModeEnum.ChildrenSchool ||
                    behaviour == ValvatroBehaviourModeEnum.HealthFacility)
                {
                    return false;
                }

                // The context is the one captured when IsVisible was called. For example,
                // CategoryButton while online in ReadOnly mode gives true, while MediaButton
                // always gives false.
                switch (context)
                {
                    case MenuBarContextsEnum.CategoryButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
