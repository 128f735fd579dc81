using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A popup with one text field; OnSubmit is raised when the text is confirmed.
    /// </summary>
    public class SimpleNamer : MonoBehaviour, ICancelHandler
    {
        public Text Title;

        public Text PlaceHolder;

        public InputField Input;

        public UnityEvent OnSubmit = new UnityEvent();

        private void Start()
        {
            Title.text = LocalizationComponent.TranslateText(Title.text);
            PlaceHolder.text = LocalizationComponent.TranslateText(PlaceHolder.text);
            Input.onEndEdit.AddListener(OnEndEdit);
            PopupControls.Select(Input);
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Escape closes the popup without submitting.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Return ends the edit with the text: an empty text is refused and the field stays open.
        /// </summary>
        private void OnEndEdit(string text)
        {
            if (!UnityEngine.Input.GetKeyDown(KeyCode.Return) && !UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                Input.ActivateInputField();
                return;
            }

            Destroy(gameObject);
            OnSubmit.Invoke();
        }
    }
}
