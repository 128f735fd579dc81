using System;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// A button that tells when it gets the selection and when it is clicked.
    /// </summary>
    public class CustomButton : MonoBehaviour
    {
        public event Action OnSelected;

        public event Action<int> OnClick;
    }
}
