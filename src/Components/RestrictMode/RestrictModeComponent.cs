using UnityEngine;

namespace Assets.Scripts.Components.RestrictMode
{
    /// <summary>
    /// The restricted mode view.
    /// </summary>
    public class RestrictModeComponent : MonoBehaviour
    {
    }
}
