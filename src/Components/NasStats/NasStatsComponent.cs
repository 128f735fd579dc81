using UnityEngine;

namespace Assets.Scripts.Components.NasStats
{
    /// <summary>
    /// Statistics of the NAS.
    /// </summary>
    public class NasStatsComponent : MonoBehaviour
    {
    }
}
