using UnityEngine;

namespace Assets.Scripts.Components.StatusMessage
{
    /// <summary>
    /// Warns the user when the internet cannot be reached.
    /// </summary>
    public class NoInternetWarnerComponent : MonoBehaviour
    {
        public static NoInternetWarnerComponent Instance { get; private set; }

        public bool IsInternetActive { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
