/*
 * Builds the button entry that launches the blind test picture action; its visibility predicate
 * returns false for every context and mode, so the entry reports itself hidden everywhere.
 */
using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    internal class BlindTestPictureOption : IMenuBarOption
    {
        public MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            // No logo resource is set for this entry.
            return new MenuBarItem
            {
                ItemType = MenuBarItemTypes.Button,
                Label = "CrossBar.BlindTestPicture",
                OnClick = RootController.Instance.MenuBar.LaunchBlindTestPicture,
                IsVisible = IsVisible(context, type)
            };
        }

        public Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type)
        {
            return () =>
            {
                return false;
            };
        }
    }
}
