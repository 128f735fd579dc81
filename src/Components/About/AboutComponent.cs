/*
 * Shows the application's version beside a localized close button, and closes either from that
 * button or on Escape by destroying its own object.
 */
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.About
{
    /// <summary>
    /// The About view.
    /// </summary>
    public class AboutComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _version = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _version.text = string.Format("{0} {1}", "About.Version".TranslateText(), Application.version);
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            // Selecting the close button gives keyboard and gamepad navigation a starting point,
            // so Submit closes the view at once.
            _closeButton.Select();
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }
    }
}
