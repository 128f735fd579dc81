/*
 * Runs the licence token popup. Start translates the three button labels and wires them, chains
 * navigation from the input field through the buttons that are active, and gives the input field
 * the focus. The owner subscribes to OnSubmitEvent and reads TokenInput. Submit, change-account,
 * close and Escape each destroy the popup, and change-account also sends the application to login.
 * DisableChangeAccountButton only keeps the button out of the navigation chain when it is called
 * before Start runs.
 */
using System;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// Popup where the user types a licence token.
    /// </summary>
    public class AddTokenComponent : MonoBehaviour, ICancelHandler
    {
        public InputField TokenInput;

        [SerializeField]
        private Text _title = null;
        [SerializeField]
        private Text _mailTarget = null;
        [SerializeField]
        private Button _submitButton = null;
        [SerializeField]
        private Button _changeAccountButton = null;
        [SerializeField]
        private Button _closeButton = null;

        public event Action OnSubmitEvent;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            PopupControls.AddText(_submitButton.transform, "Label", "Button.Validate".TranslateText());
            PopupControls.AddText(_changeAccountButton.transform, "Label", "AccountConfigView.ChangeAccount".TranslateText());
            // Submitting raises the event with the typed token, then closes the popup.
            _submitButton.onClick.AddListener(() =>
            {
                // The event may have no subscriber; the popup still closes.
                OnSubmitEvent?.Invoke();
                Destroy(gameObject);
            });
            _changeAccountButton.onClick.AddListener(() =>
            {
                // Destroy only takes effect at the end of the frame, so GoToLogin still runs after
                // it.
                Destroy(gameObject);
                ValvatroController.Instance.GoToLogin();
            });
            _closeButton.onClick.AddListener(() => Destroy(gameObject));

            Selectable previous = TokenInput;
            foreach (Selectable next in new Selectable[] { _submitButton, _changeAccountButton, _closeButton })
            {
                // Inactive buttons are skipped so navigation jumps from the previous shown control
                // to the next one. For example, with change-account disabled, submit links
                // straight to close.
                if (next.gameObject.activeSelf)
                {
                    SettingsComponent.Link(previous, next);
                    previous = next;
                }
            }
            TokenInput.Select();
        }

        public void SetTitle(string titleKey)
        {
            _title.text = titleKey.TranslateText();
        }

        public void SetMailTarget(string mail)
        {
            _mailTarget.text = mail;
        }

        public void DisableChangeAccountButton()
        {
            _changeAccountButton.gameObject.SetActive(false);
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
