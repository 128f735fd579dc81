using System;
using System.Collections;
using Assets.Scripts.Models.Popups;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A question with one button per answer; each button calls its OnSelected.
    /// </summary>
    public class SimpleFlexibleQuestionPopupComponent : MonoBehaviour
    {
        /// <summary>
        /// onClose is called when the popup is closed without an answer.
        /// </summary>
        public void Init(SimpleFlexibleQuestionButtonModel[] buttons, string titleKey, string disclaimerKey, UnityAction onClose)
        {
            throw new NotImplementedException();
        }

        public void DestroyThis()
        {
            Destroy(gameObject);
        }

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
