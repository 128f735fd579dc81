/*
 * Explains why a licence is needed and lets the user activate one. The subscribe button opens a
 * token popup, waits until that popup is gone, and sends the submitted token with the account key
 * and device id to the cloud. Success sets a flag and destroys this popup; a refusal shows a
 * notification and keeps it open. Callers wait with WaitForClose, which reports the flag once the
 * object is destroyed.
 */
using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Settings;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ErrorCode = Valvatro.Api.Common.ErrorCode;
using ErrorCodeResult = Valvatro.Api.Common.Results.ErrorCodeResult;

namespace Assets.Scripts.Components.Demo
{
    /// <summary>
    /// Subscription popup: tells why a licence is needed and lets the user subscribe.
    /// </summary>
    public class SubscriptionControllerComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _disclaimer = null;
        [SerializeField]
        private Button _subscribeButton = null;
        [SerializeField]
        private Button _closeButton = null;
        [SerializeField]
        private CanvasGroup _canvasGroup = null;

        /// <summary>
        /// Set only when the cloud accepts a token, and read by WaitForClose after the destroy.
        /// </summary>
        private bool _subscribed;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            PopupControls.AddText(_subscribeButton.transform, "Label", "Button.Subscribe".TranslateText());
            _subscribeButton.onClick.AddListener(() => StartCoroutine(SubscribeCoroutine()));
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            SettingsComponent.Link(_subscribeButton, _closeButton);
            _subscribeButton.Select();
        }

        public void InitDisclaimers(ErrorCode errorCode)
        {
            // The disclaimer key is the prefix plus the error code's name, so each refusal reason
            // can have its own text.
            _disclaimer.text = ("Subscription." + errorCode).TranslateText();
        }

        public void SetVisibility(bool isVisible)
        {
            _canvasGroup.alpha = isVisible ? 1 : 0;
            _canvasGroup.interactable = isVisible;
        }

        /// <summary>
        /// Waits until the popup closes; the callback gets true when the user subscribed.
        /// </summary>
        public IEnumerator WaitForClose(Action<bool> onResult)
        {
            // Unity's equality treats a destroyed component as null, so this loops until the popup
            // is destroyed by any path: subscribe, close or Escape.
            while (this != null)
            {
                yield return null;
            }
            // The field can still be read after the destroy because the managed object remains; it
            // is false unless activation succeeded.
            onResult?.Invoke(_subscribed);
        }

        /// <summary>
        /// Subscribing is activating a bought licence token on this device; the popup closes once the
        /// cloud accepts it, and tells the refusal otherwise.
        /// </summary>
        private IEnumerator SubscribeCoroutine()
        {
            AddTokenComponent tokenComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<AddTokenComponent>("ContextualViews/PopupWindows/OutlinedAddTokenPopup", result => tokenComponent = result);
            if (tokenComponent == null)
                yield break;
            tokenComponent.SetTitle("Subscription.Title");
            tokenComponent.SetMailTarget(ValvatroBusiness.Instance.Configuration.Email);
            string token = null;
            // The token is captured only on submit; closing the token popup any other way leaves
            // it null.
            tokenComponent.OnSubmitEvent += () => { token = tokenComponent.TokenInput.text; };
            while (tokenComponent != null)
            {
                yield return null;
            }
            // A blank or missing token cancels without calling the cloud, and focus returns to
            // Subscribe.
            if (string.IsNullOrWhiteSpace(token))
            {
                _subscribeButton.Select();
                yield break;
            }

            ErrorCodeResult result = null;
            yield return ValvatroCloudClient.ActivateToken(ValvatroBusiness.Instance.AuthKey, token, ValvatroBusiness.GetDeviceId(), k => result = k);
            if (result != null && ErrorCode.NoError.Equals(result.ErrorCode))
            {
                _subscribed = true;
                Destroy(gameObject);
                yield break;
            }
            // A missing result is reported with the Failed message; any other code uses its own
            // key.
            NotificatorComponent.Instance.Show("Subscription." + (result != null ? result.ErrorCode : ErrorCode.Failed), NotificationType.Error);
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
