using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Components.CollectionChoice
{
    /// <summary>
    /// A popup with a title, a disclaimer and one text field; OnSubmit is raised when the text is
    /// confirmed.
    /// </summary>
    public class PopupInputFieldComponent : MonoBehaviour
    {
        public Text Title;

        public Text PlaceHolder;

        public GameObject Disclaimer;

        public InputField TargetField;

        public UnityEvent OnSubmit = new UnityEvent();
    }
}
