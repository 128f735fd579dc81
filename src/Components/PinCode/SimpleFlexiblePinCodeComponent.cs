using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.PinCode
{
    /// <summary>
    /// A popup that asks for a PIN code.
    /// </summary>
    public class SimpleFlexiblePinCodeComponent : MonoBehaviour
    {
        /// <summary>
        /// Raised when the user cancels.
        /// </summary>
        public event Action OnCancel;

        /// <summary>
        /// onCodeComplete receives the code once it is typed in full.
        /// </summary>
        public void Init(string titleKey, string disclaimerKey, string cancelLabelKey, Action<string> onCodeComplete)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a code typed in full.
        /// </summary>
        public void OnCodeComplete(string code)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the typed code and shows the message.
        /// </summary>
        public void Reset(string messageKey)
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
