/*
 * Builds an entry of its own item type for choosing an update source, with an empty label and no
 * click handler, shown in any context while online unless the mode is read-only or video remote.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class ChooseUpdateSourceOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // No OnClick is assigned, so this item carries only its special type, its logo and its
            // visibility predicate.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.ChooseUpdateSourceButton,
                Label = "",
                LogoResources = @"ContextualViews/icons/128x128/download-update",
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // An offline configuration hides the entry before the mode is even read.
                if (ValvatroBusiness.Instance.Configuration.IsOffline)
                {
                    return false;
                }

                var currentBehaviour = ValvatroBusiness.Instance.CurrentBehaviour;
                if (currentBehaviour == ValvatroBehaviourModeEnum.ReadOnly ||
                    currentBehaviour == ValvatroBehaviourModeEnum.VideoRemote)
                {
                    return false;
                }

                return true;
            };
        }
    }
}
