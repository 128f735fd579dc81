/*
 * A settings entry that holds a section heading. The constructor tags it as SectionTitle.
 */
namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsTitleModel : SettingsModel
    {
        public string Title;

        public SettingsTitleModel(string title)
        {
            Type = SettingsModelType.SectionTitle;
            Title = title;
        }
    }
}
