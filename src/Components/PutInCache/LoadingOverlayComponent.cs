using UnityEngine;

namespace Assets.Scripts.Components.PutInCache
{
    /// <summary>
    /// Overlay shown while a long operation runs.
    /// </summary>
    public class LoadingOverlayComponent : MonoBehaviour
    {
        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
