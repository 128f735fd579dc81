using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.FoldersManager
{
    /// <summary>
    /// A popup that lists choices; OnConfirm receives the chosen one.
    /// </summary>
    public class OutlinedChoicesPopupComponent : MonoBehaviour, ICancelHandler
    {
        public event Action<string> OnConfirm;

        /// <summary>
        /// False when Escape must not close the popup without a choice.
        /// </summary>
        public bool CanCancel = true;

        public void Init(string titleKey, List<string> choices, string selectedChoice)
        {
            PopupControls.AddText(transform, "Title", LocalizationComponent.TranslateText(titleKey));
            Button selected = null;
            foreach (string choice in choices)
            {
                Button button = PopupControls.AddButton(transform, LocalizationComponent.TranslateText(choice), () =>
                {
                    Destroy(gameObject);
                    OnConfirm?.Invoke(choice);
                });
                if (selected == null || choice == selectedChoice)
                {
                    selected = button;
                }
            }

            PopupControls.Select(selected);
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Escape closes the popup with no choice.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (CanCancel)
            {
                Destroy(gameObject);
            }
        }
    }
}
