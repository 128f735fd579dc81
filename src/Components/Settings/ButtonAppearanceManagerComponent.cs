using UnityEngine;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// View that sets how the video buttons look.
    /// </summary>
    public class ButtonAppearanceManagerComponent : MonoBehaviour
    {
    }
}
