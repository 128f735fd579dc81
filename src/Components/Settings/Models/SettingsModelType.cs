namespace Assets.Scripts.Components.Settings.Models
{
    /// <summary>
    /// Kind of row in the settings list.
    /// </summary>
    public enum SettingsModelType
    {
        Button,
        SimpleText,
        SectionTitle,
        Toggle
    }
}
