using UnityEngine;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// The settings popup holding the settings views.
    /// </summary>
    public class SettingsComponent : MonoBehaviour
    {
    }
}
