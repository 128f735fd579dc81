/*
 * The base settings entry. Its Type field tells which kind of row it describes.
 */
namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsModel
    {
        public SettingsModelType Type;
    }
}
