using System;
using UnityEngine;

namespace Assets.Scripts.Components.Background
{
    /// <summary>
    /// Plays the animated backgrounds behind the synopsis pages.
    /// </summary>
    public class AnimatedBackgroundManagerComponent : MonoBehaviour
    {
        public bool IsAnimatedBackgroundsAvailable()
        {
            throw new NotImplementedException();
        }
    }
}
