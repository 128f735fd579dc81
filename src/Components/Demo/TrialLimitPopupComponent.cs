using UnityEngine;

namespace Assets.Scripts.Components.Demo
{
    /// <summary>
    /// Popup telling the limits of the trial mode.
    /// </summary>
    public class TrialLimitPopupComponent : MonoBehaviour
    {
    }
}
