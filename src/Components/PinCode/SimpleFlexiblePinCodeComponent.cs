/*
 * A popup that collects a four-character code and hands it to a callback as soon as the last
 * character is typed. Init must run before anything else. It stores the callback, adds the title,
 * disclaimer, message text, input field and cancel button under the popup, and selects the field.
 * OnCodeComplete stores a code as the parental code and closes the popup. Reset clears the field,
 * shows a message and reactivates input for another attempt. Cancelling, by the button or the
 * cancel event, only raises OnCancel, and the popup stays open until DestroyThis is called.
 */
using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.PinCode
{
    /// <summary>
    /// A popup that asks for a PIN code.
    /// </summary>
    public class SimpleFlexiblePinCodeComponent : MonoBehaviour, ICancelHandler
    {
        private const int CodeLength = 4;

        /// <summary>
        /// Raised when the user cancels.
        /// </summary>
        public event Action OnCancel;

        private Action<string> _onCodeComplete;
        private InputField _codeField;
        private Text _message;

        /// <summary>
        /// onCodeComplete receives the code once it is typed in full.
        /// </summary>
        public void Init(string titleKey, string disclaimerKey, string cancelLabelKey, Action<string> onCodeComplete)
        {
            _onCodeComplete = onCodeComplete;
            PopupControls.AddText(transform, "Title", LocalizationComponent.TranslateText(titleKey));
            PopupControls.AddText(transform, "Disclaimer", LocalizationComponent.TranslateText(disclaimerKey));
            _message = PopupControls.AddText(transform, "Message", string.Empty);
            var fieldObject = new GameObject("Code");
            fieldObject.transform.SetParent(transform);
            _codeField = fieldObject.AddComponent<InputField>();
            _codeField.characterLimit = CodeLength;
            _codeField.onValueChanged.AddListener(code =>
            {
                // The character limit keeps the code at four characters or fewer, so this fires
                // each time the field reaches four. Deleting back to three characters and typing
                // again fires it again.
                if (code.Length == CodeLength)
                {
                    _onCodeComplete?.Invoke(code);
                }
            });
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText(cancelLabelKey), Cancel);
            PopupControls.Select(_codeField);
        }

        /// <summary>
        /// Takes a code typed in full.
        /// </summary>
        public void OnCodeComplete(string code)
        {
            ValvatroBusiness.Instance.SetParentalCode(code);
            DestroyThis();
        }

        /// <summary>
        /// Clears the typed code and shows the message.
        /// </summary>
        public void Reset(string messageKey)
        {
            _message.text = LocalizationComponent.TranslateText(messageKey);
            // Setting the text to empty raises onValueChanged with a zero-length code, which does
            // not reach the completion callback.
            _codeField.text = string.Empty;
            _codeField.ActivateInputField();
        }

        public void DestroyThis()
        {
            Destroy(gameObject);
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }

        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Cancel();
        }

        private void Cancel()
        {
            OnCancel?.Invoke();
        }
    }
}
