/*
 * Tells the limits of the trial with Subscribe and Close buttons; Subscribe destroys this popup
 * and then opens the subscription popup, while Close and Escape only destroy it.
 */
using Assets.Scripts.Components.Settings;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Demo
{
    /// <summary>
    /// Popup telling the limits of the trial mode.
    /// </summary>
    public class TrialLimitPopupComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _title = null;
        [SerializeField]
        private Text _disclaimer = null;
        [SerializeField]
        private Button _subscribeButton = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            PopupControls.AddText(_subscribeButton.transform, "Label", "Button.Subscribe".TranslateText());
            _title.text = "TrialLimitPopup.Title".TranslateText();
            _disclaimer.text = "TrialLimitPopup.Disclaimer".TranslateText();
            _subscribeButton.onClick.AddListener(() =>
            {
                // Destroyed first, so the subscription popup does not open on top of this one.
                Destroy(gameObject);
                ValvatroController.Instance.ShowSubscriptionPopup();
            });
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            SettingsComponent.Link(_subscribeButton, _closeButton);
            // Close gets the first focus here, so pressing Submit by reflex dismisses the popup
            // rather than starting a subscription.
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
