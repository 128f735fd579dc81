using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// A button that tells when it gets the selection and when it is clicked.
    /// </summary>
    public class CustomButton : UnityEngine.UI.Selectable, ISelectHandler, ISubmitHandler, IPointerClickHandler
    {
        public event Action OnSelected;

        /// <summary>
        /// Raised with the number of the mouse button (0 for a key press).
        /// </summary>
        public event Action<int> OnClick;

        public override void OnSelect(BaseEventData eventData)
        {
            OnSelected?.Invoke();
        }

        public void OnSubmit(BaseEventData eventData)
        {
            OnClick?.Invoke(0);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick?.Invoke(0);
        }
    }
}
