using System;
using UnityEngine.Events;

namespace Assets.Scripts.Models.MenuBar
{
    /// <summary>
    /// One entry of the crossbar, as built by an IMenuBarOption.
    /// </summary>
    public class MenuBarItem
    {
        public MenuBarItemTypes ItemType { get; set; }

        /// <summary>
        /// Localisation key of the label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Resources path of the icon.
        /// </summary>
        public string LogoResources { get; set; }

        public UnityAction OnClick { get; set; }

        public UnityAction<bool> OnToggleValueChange { get; set; }

        public bool IsOn { get; set; }

        public Func<bool> IsVisible { get; set; }
    }
}
