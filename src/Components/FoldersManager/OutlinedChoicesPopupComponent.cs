using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Components.FoldersManager
{
    /// <summary>
    /// A popup that lists choices; OnConfirm receives the chosen one.
    /// </summary>
    public class OutlinedChoicesPopupComponent : MonoBehaviour
    {
        public event Action<string> OnConfirm;

        public void Init(string titleKey, List<string> choices, string selectedChoice)
        {
            throw new NotImplementedException();
        }

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
