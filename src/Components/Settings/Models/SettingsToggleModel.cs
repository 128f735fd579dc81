/*
 * A settings entry for an on/off switch. It holds the label, the starting state and a callback
 * that receives the new boolean value, and the constructor tags it as Toggle.
 */
using System;

namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsToggleModel : SettingsModel
    {
        public string Label;
        public Action<bool> OnClick;
        public bool IsEnabled;

        public SettingsToggleModel(string label, bool isEnabled, Action<bool> onClick)
        {
            Type = SettingsModelType.Toggle;
            Label = label;
            IsEnabled = isEnabled;
            OnClick = onClick;
        }
    }
}
