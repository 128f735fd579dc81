/*
 * A settings entry that shows one line of plain text. The constructor tags it as SimpleText.
 */
namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsSimpleTextModel : SettingsModel
    {
        public string Label;

        public SettingsSimpleTextModel(string label)
        {
            Type = SettingsModelType.SimpleText;
            Label = label;
        }
    }
}
