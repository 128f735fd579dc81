/*
 * A settings entry used as an empty spacer row. It adds no members of its own.
 */
namespace Assets.Scripts.Components.Settings.Models
{
    public class SettingsSpaceModel : SettingsModel
    {
    }
}
