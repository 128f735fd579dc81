using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.VirtualRemote
{
    /// <summary>
    /// On-screen remote of the player device.
    /// </summary>
    public class VirtualRemoteComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Button _hideButton = null;

        /// <summary>
        /// The remote stays hidden until it is asked to show.
        /// </summary>
        private void Awake()
        {
            gameObject.SetActive(false);
        }

        private void Start()
        {
            PopupControls.AddText(_hideButton.transform, "Label", "Button.Close".TranslateText());
            _hideButton.onClick.AddListener(() => HideOrShow(true));
        }

        public void HideOrShow(bool hide)
        {
            gameObject.SetActive(!hide);
            if (!hide)
            {
                _hideButton.Select();
            }
        }

        /// <summary>
        /// Escape hides the remote.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            HideOrShow(true);
        }
    }
}
