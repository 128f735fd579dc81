using UnityEngine;

namespace Assets.Scripts.Components.Background
{
    /// <summary>
    /// Plays the animated backgrounds behind the synopsis pages.
    /// </summary>
    public class AnimatedBackgroundManagerComponent : MonoBehaviour
    {
        /// <summary>
        /// The animated backgrounds the scene ships.
        /// </summary>
        public GameObject[] AnimatedBackgrounds;

        public bool IsAnimatedBackgroundsAvailable()
        {
            return AnimatedBackgrounds != null && AnimatedBackgrounds.Length > 0;
        }
    }
}
