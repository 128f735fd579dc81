/*
 * Shows the translated restricted-mode disclaimer with a close button. Start fills the disclaimer,
 * then labels and selects the button. Either the button or the cancel event destroys the view's
 * game object. Nothing is updated after Start.
 */
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.RestrictMode
{
    /// <summary>
    /// The restricted mode view.
    /// </summary>
    public class RestrictModeComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _disclaimer = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _disclaimer.text = "RestrictMode.Disclaimer".TranslateText();
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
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
