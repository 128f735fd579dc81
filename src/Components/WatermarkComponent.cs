using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The watermark drawn over the application, hidden while a video plays.
    /// </summary>
    public class WatermarkComponent : MonoBehaviour
    {
        public static WatermarkComponent Instance { get; private set; }

        [SerializeField]
        private GameObject _watermark;

        private void Awake()
        {
            Instance = this;
        }

        public void SwitchToMode(WatermarkMode mode)
        {
            _watermark.SetActive(mode != WatermarkMode.None);
        }
    }
}
