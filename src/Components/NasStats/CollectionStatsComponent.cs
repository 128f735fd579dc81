using UnityEngine;

namespace Assets.Scripts.Components.NasStats
{
    /// <summary>
    /// Statistics of the collection.
    /// </summary>
    public class CollectionStatsComponent : MonoBehaviour
    {
    }
}
