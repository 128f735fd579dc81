using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components.NavigationHelpers
{
    /// <summary>
    /// A view that can take the focus; raises the navigation events while it has it.
    /// </summary>
    public class ViewComponent : MonoBehaviour
    {
        public UnityEvent OnLeft = new UnityEvent();

        public UnityEvent OnRight = new UnityEvent();

        public UnityEvent OnDown = new UnityEvent();

        public UnityEvent OnSubmit = new UnityEvent();

        /// <summary>
        /// Gives the focus to this view.
        /// </summary>
        public void FocusIn()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the focus back to the view that had it before.
        /// </summary>
        public void FocusOut()
        {
            throw new NotImplementedException();
        }
    }
}
