using System;
using Assets.Scripts.Components.Elements;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// One tab of a multi-action popup: what choosing an item does on this tab.
    /// </summary>
    public class MultiActionTab
    {
        /// <summary>
        /// Localisation key of the tab title.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Resources path of the tab icon.
        /// </summary>
        public string Icon { get; set; }

        public bool IsChoicesVisible { get; set; }

        public bool IsDefaultTab { get; set; }

        /// <summary>
        /// Called with the key of the chosen item.
        /// </summary>
        public Action<string> OnSelectChoiceAction { get; set; }

        /// <summary>
        /// Extra controls shown on the tab.
        /// </summary>
        public UiElement[] ActionElements { get; set; }
    }
}
