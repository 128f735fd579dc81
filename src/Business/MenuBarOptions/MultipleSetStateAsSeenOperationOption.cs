/*
 * Supplies the menu-bar button that marks a multiple selection as seen, and decides when that
 * button is shown. GetMenuBarItem builds the item, binds OnClick to the MenuBar instance present
 * at that moment, and stores the predicate returned by IsVisible. The predicate reads live state
 * each time it runs, so the same item can appear or disappear as the offline status, the behaviour
 * mode or the open menu changes.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class MultipleSetStateAsSeenOperationOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.MultipleSetStateAsSeenOperation",
                LogoResources = "ContextualViews/icons/128x128/multiple-selection-seen-state",
                OnClick = RootController.Instance.MenuBar.MultipleSetStateAsSeenOperation,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                //No Available in OfflineMode
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                //No Available in ReadOnly Mode
                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                //No Available in Detail Synopsis
                if (MenuManagerComponent.Instance?.LastMenuComponent?.MenuModel.Code == Valvatro.Api.Common.MenuCode.DetailSynopsis)
                {
                    // When MenuManagerComponent.Instance or its LastMenuComponent is null, the
                    // chain yields null and the comparison is false, so the item stays visible
                    // rather than hidden.
                    return false;
                }

                return true;
            };
        }
    }
}
