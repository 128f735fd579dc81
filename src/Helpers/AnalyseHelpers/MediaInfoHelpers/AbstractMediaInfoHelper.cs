using UnityEngine;

namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    /// <summary>
    /// Base of the per-platform media analysis helpers.
    /// </summary>
    public abstract class AbstractMediaInfoHelper : MonoBehaviour
    {
        public static AbstractMediaInfoHelper Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Unmounts every ISO that an analysis mounted.
        /// </summary>
        public abstract void UMountAllIsos();
    }
}
