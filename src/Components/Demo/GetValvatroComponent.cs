/*
 * Shows the translated disclaimer with Subscribe and Close buttons; Subscribe destroys this view
 * and opens the subscription popup, while Close and Escape only destroy it.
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
    /// The "get the product" screen.
    /// </summary>
    public class GetValvatroComponent : MonoBehaviour, ICancelHandler
    {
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
            _disclaimer.text = "GetValvatro.Disclaimer".TranslateText();
            _subscribeButton.onClick.AddListener(() =>
            {
                // This view is destroyed before the subscription popup opens, so the two are never
                // both shown.
                Destroy(gameObject);
                ValvatroController.Instance.ShowSubscriptionPopup();
            });
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            SettingsComponent.Link(_subscribeButton, _closeButton);
            // Subscribe gets the first focus, so Submit goes straight on to subscribing.
            _subscribeButton.Select();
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
