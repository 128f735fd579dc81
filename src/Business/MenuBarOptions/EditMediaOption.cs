/*
 * Supplies the Edit button for the menu bar. GetMenuBarItem builds the item and wires its click to
 * the menu bar's EditSelected handler. IsVisible returns a predicate that the item keeps, and each
 * call re-reads the offline flag and the current behaviour mode and checks the captured context.
 * The button is hidden offline or in ReadOnly mode; otherwise it is shown only for the seven
 * listed button contexts.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class EditMediaOption : IMenuBarOption
    {
        /// <summary>
        /// OnClick is fixed when the item is built; only the IsVisible lambda is re-evaluated
        /// later.
        /// </summary>
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.Edit",
                LogoResources = "ContextualViews/icons/128x128/edit-info",//ACTION_EDIT_SEARCH
                OnClick = RootController.Instance.MenuBar.EditSelected,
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
                if (behaviour == ValvatroBehaviourModeEnum.ReadOnly)
                {
                    return false;
                }

                // Example: EditButton while online, in any mode but ReadOnly, gives true, while
                // CategoryButton gives false.
                switch (context)
                {
                    case MenuBarContextsEnum.MediaButton:
                    case MenuBarContextsEnum.CustomModuleButton:
                    case MenuBarContextsEnum.ScasMediaButton:
                    case MenuBarContextsEnum.FeedMediaButton:
                    case MenuBarContextsEnum.TokenMediaButton:
                    case MenuBarContextsEnum.TokenShowButton:
                    case MenuBarContextsEnum.EditButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
