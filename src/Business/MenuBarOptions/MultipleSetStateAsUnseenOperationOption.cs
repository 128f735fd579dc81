/*
 * Supplies the menu-bar button that marks a multiple selection as unseen, and decides when that
 * button is shown. GetMenuBarItem builds the item, binds OnClick to the MenuBar instance present
 * at that moment, and stores the predicate returned by IsVisible. The predicate reads live state
 * on every call, so the item follows changes in the offline status, the behaviour mode and the
 * menu that is open.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    public class MultipleSetStateAsUnseenOperationOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.MultipleSetStateAsUnseenOperation",
                LogoResources = "ContextualViews/icons/128x128/multiple-selection-unseen-state",
                OnClick = RootController.Instance.MenuBar.MultipleSetStateAsUnseenOperation,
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
                    // If MenuManagerComponent.Instance or LastMenuComponent is null, the chain
                    // produces null and this comparison is false, so the item remains visible
                    // instead of being hidden.
                    return false;
                }

                return true;
            };
        }
    }
}
