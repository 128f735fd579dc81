using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.CollectionChoice
{
    /// <summary>
    /// A popup with a title, a disclaimer and one text field; OnSubmit is raised when the text is
    /// confirmed.
    /// </summary>
    public class PopupInputFieldComponent : MonoBehaviour, ICancelHandler
    {
        public Text Title;

        public Text PlaceHolder;

        public GameObject Disclaimer;

        public InputField TargetField;

        public UnityEvent OnSubmit = new UnityEvent();

        private void Start()
        {
            Title.text = LocalizationComponent.TranslateText(Title.text);
            PlaceHolder.text = LocalizationComponent.TranslateText(PlaceHolder.text);
            TargetField.onEndEdit.AddListener(OnEndEdit);
            PopupControls.Select(TargetField);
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
            if (!Input.GetKeyDown(KeyCode.Return) && !Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                TargetField.ActivateInputField();
                return;
            }

            Destroy(gameObject);
            OnSubmit.Invoke();
        }
    }
}
