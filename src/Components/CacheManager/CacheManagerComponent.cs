using UnityEngine;

namespace Assets.Scripts.Components.CacheManager
{
    /// <summary>
    /// View of the local cache.
    /// </summary>
    public class CacheManagerComponent : MonoBehaviour
    {
    }
}
