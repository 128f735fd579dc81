using UnityEngine;

namespace Assets.Scripts.Components.ScreenSaver
{
    /// <summary>
    /// Screen saver handled outside the application, on the root object.
    /// </summary>
    public class ExternalScreenSaverManagerComponent : MonoBehaviour
    {
    }
}
