/*
 * Builds the button entry that opens the soundtrack helper window, limited to media, movie,
 * grouped-movie and TV show buttons while online and not in read-only mode.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class AddSoundtrackToItemOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.AddSoundtrackToItem",
                LogoResources = @"ContextualViews/icons/128x128/add-soundtrack-to-item",
                OnClick = RootController.Instance.MenuBar.ShowSoundtrackHelperWindow,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // Offline state and mode are read each time the predicate runs, while the context is
            // captured once, when IsVisible is called.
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

                // Any context not listed here, such as a category or custom button, reaches
                // default and hides the entry, even when online and editable.
                switch (context)
                {
                    case MenuBarContextsEnum.MediaButton:
                    case MenuBarContextsEnum.MovieButton:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.TvShowButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
