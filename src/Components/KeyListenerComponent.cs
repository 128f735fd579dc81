using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Listens to the keys on the root object of the scene.
    /// </summary>
    public class KeyListenerComponent : MonoBehaviour
    {
    }
}
