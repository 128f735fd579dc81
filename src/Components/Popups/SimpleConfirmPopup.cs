/*
 * A yes/no popup. Init adds the title, the disclaimer and the two buttons, then selects Yes. Each
 * answer destroys the popup and runs the matching callback. The callbacks are public fields that
 * are read only when an answer is given, so they may be assigned after Init. WaitForClose lets a
 * caller's coroutine wait until the popup is gone.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A Yes/No question.
    /// </summary>
    public class SimpleConfirmPopup : MonoBehaviour, ICancelHandler
    {
        public Action OnYes;

        public Action OnNo;

        public void Init(string titleKey, string disclaimerKey)
        {
            PopupControls.AddText(transform, "Title", LocalizationComponent.TranslateText(titleKey));
            PopupControls.AddText(transform, "Disclaimer", LocalizationComponent.TranslateText(disclaimerKey));
            var yes = PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Button.Yes"), () => Answer(OnYes));
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Button.No"), () => Answer(OnNo));
            PopupControls.Select(yes);
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Escape answers No.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            Answer(OnNo);
        }

        private void Answer(Action action)
        {
            // Destroy takes effect only at the end of the frame, so the callback still runs while
            // this object is alive.
            Destroy(gameObject);
            action?.Invoke();
        }
    }
}
