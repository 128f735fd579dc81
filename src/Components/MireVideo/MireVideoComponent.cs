using UnityEngine;

namespace Assets.Scripts.Components.MireVideo
{
    /// <summary>
    /// Test-pattern videos, downloaded from a base address.
    /// </summary>
    public class MireVideoComponent : MonoBehaviour
    {
        /// <summary>
        /// Base address of the test-pattern video files.
        /// </summary>
        public static string GetPrefix()
        {
            return "https://videos.example/Mire/";
        }
    }
}
