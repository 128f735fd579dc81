using System;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Models.MenuBar;

namespace Assets.Scripts.Business.MenuBarOptions
{
    /// <summary>
    /// One crossbar entry: builds its item and tells when it is visible.
    /// </summary>
    public interface IMenuBarOption
    {
        MenuBarItem GetMenuBarItem(MenuBarContextsEnum context, MenuBarItemsEnum type);

        Func<bool> IsVisible(MenuBarContextsEnum context, MenuBarItemsEnum type);
    }
}
