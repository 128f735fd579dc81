/*
 * Builds the manual-scrap button, wired to ReScrapToEmptySelected. Its predicate applies the same
 * offline and read-only checks as the rescrape option, but over a narrower set of contexts.
 */
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using System;

namespace Assets.Scripts.Business.MenuBarOptions
{
    class RescrapToEmptyOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return new MenuBarItem()
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "UnscrapedView.ManualScrap",
                LogoResources = "ContextualViews/icons/128x128/create-without-identify",
                OnClick = RootController.Instance.MenuBar.ReScrapToEmptySelected,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                // An offline configuration returns false before the mode is read, so the button is
                // hidden whatever the behaviour mode.
                if (ValvatroBusiness.Instance.Configuration.IsOffline == true)
                {
                    return false;
                }

                ValvatroBehaviourModeEnum mode = ValvatroBusiness.Instance.CurrentBehaviour;
                if (mode == ValvatroBehaviourModeEnum.ReadOnly || mode == ValvatroBehaviourModeEnum.FullReadOnly)
                {
                    return false;
                }

                // Only three movie contexts qualify: a movie button, a movie in a group and a
                // movie synopsis. Every TV show and episode context returns false, and so do
                // in-module movie buttons.
                switch (context)
                {
                    case MenuBarContextsEnum.MovieSynopsis:
                    case MenuBarContextsEnum.MovieButtonInGroup:
                    case MenuBarContextsEnum.MovieButton:
                        return true;
                    default:
                        return false;
                }
            };
        }
    }
}
