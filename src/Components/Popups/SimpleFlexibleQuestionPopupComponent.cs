/*
 * Builds a question popup with a translated title, a disclaimer and one translated button per
 * answer model. Pressing a button destroys the popup and then runs that answer's OnSelected.
 * Escape runs the close callback instead. WaitForClose lets a coroutine wait until the popup is
 * gone.
 */
using System;
using System.Collections;
using Assets.Scripts.Models.Popups;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A question with one button per answer; each button calls its OnSelected.
    /// </summary>
    public class SimpleFlexibleQuestionPopupComponent : MonoBehaviour, ICancelHandler
    {
        private UnityAction _onClose;

        /// <summary>
        /// onClose is called when the popup is closed without an answer.
        /// </summary>
        public void Init(SimpleFlexibleQuestionButtonModel[] buttons, string titleKey, string disclaimerKey, UnityAction onClose)
        {
            _onClose = onClose;
            PopupControls.AddText(transform, "Title", LocalizationComponent.TranslateText(titleKey));
            PopupControls.AddText(transform, "Disclaimer", LocalizationComponent.TranslateText(disclaimerKey));
            Button selected = null;
            foreach (SimpleFlexibleQuestionButtonModel model in buttons)
            {
                Button button = PopupControls.AddButton(transform, LocalizationComponent.TranslateText(model.AnswerValue), () =>
                {
                    DestroyThis();
                    model.OnSelected?.Invoke();
                });
                // The first button is kept unless a later model is DefaultSelected; if several
                // are, the last one wins. An empty array leaves selected null.
                if (selected == null || model.DefaultSelected)
                {
                    selected = button;
                }
            }

            PopupControls.Select(selected);
        }

        public void DestroyThis()
        {
            Destroy(gameObject);
        }

        public IEnumerator WaitForClose()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // the loop ends once Destroy has taken effect.
            while (this != null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Escape closes the popup without an answer.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            // Unlike an answer button, the callback here runs before the popup is destroyed.
            _onClose?.Invoke();
            DestroyThis();
        }
    }
}
