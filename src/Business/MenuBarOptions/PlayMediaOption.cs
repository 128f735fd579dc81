/*
 * Builds the Play button for media items and sends clicks to PlaySelected. Unlike the options that
 * change state, its predicate checks neither the offline status nor the behaviour mode. Visibility
 * therefore depends only on the context captured when the item was built.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class PlayMediaOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "ContextMenu.Play",
                LogoResources = "ContextualViews/icons/128x128/play",
                OnClick = RootController.Instance.MenuBar.PlaySelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // Episode and movie buttons and synopses qualify, and so does SearchMediaButton. A
                // MovieCategoryButton context, for example, falls to default and returns false.
                switch (context)
                {
                    case MenuBarContextsEnum.TVShowEpisodeButton:
                    case MenuBarContextsEnum.TVShowEpisodeSynopsis:
                    case MenuBarContextsEnum.MovieButtonInModule:
                    case MenuBarContextsEnum.TVShowEpisodeButtonInModule:
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieButton:
                    case MenuBarContextsEnum.SearchMediaButton:

                        return true;

                    default:

                        return false;
                }
            };
        }
    }
}
