using System;

namespace Assets.Scripts.Components.Elements
{
    /// <summary>
    /// Description of a control that a view draws (a button of a task, of a popup tab...).
    /// </summary>
    public class UiElement
    {
        public UiElementTypes Type { get; set; }

        /// <summary>
        /// Text of the control.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Resources path of the icon.
        /// </summary>
        public string Icon { get; set; }

        public Action OnClickAction { get; set; }

        /// <summary>
        /// Asked each time the control is drawn.
        /// </summary>
        public Func<bool> IsVisible { get; set; }
    }
}
