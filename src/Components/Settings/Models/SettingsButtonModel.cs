/*
 * A settings entry shown as a button. It carries a label and the action to run when the button is
 * pressed, and the constructor tags it as Button.
 */
using System;

namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsButtonModel : SettingsModel
    {
        public string Label;
        public Action OnClick;
        public SettingsButtonModel(string label, Action onClick)
        {
            Type = SettingsModelType.Button;
            Label = label;
            OnClick = onClick;
        }
    }
}
