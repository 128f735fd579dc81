using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Computes the hashes of the files found by the scan.
    /// </summary>
    public class GetHashComponent : MonoBehaviour
    {
    }
}
