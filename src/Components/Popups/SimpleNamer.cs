using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A popup with one text field; OnSubmit is raised when the text is confirmed.
    /// </summary>
    public class SimpleNamer : MonoBehaviour
    {
        public Text Title;

        public Text PlaceHolder;

        public InputField Input;

        public UnityEvent OnSubmit = new UnityEvent();

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
