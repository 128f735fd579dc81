using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A Yes/No question.
    /// </summary>
    public class SimpleConfirmPopup : MonoBehaviour
    {
        public Action OnYes;

        public Action OnNo;

        public void Init(string titleKey, string disclaimerKey)
        {
            throw new NotImplementedException();
        }

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
