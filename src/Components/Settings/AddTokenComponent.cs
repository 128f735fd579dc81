using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// Popup where the user types a licence token.
    /// </summary>
    public class AddTokenComponent : MonoBehaviour
    {
        public InputField TokenInput;

        public event Action OnSubmitEvent;

        public void SetTitle(string titleKey)
        {
            throw new NotImplementedException();
        }

        public void SetMailTarget(string mail)
        {
            throw new NotImplementedException();
        }

        public void DisableChangeAccountButton()
        {
            throw new NotImplementedException();
        }
    }
}
