using System;
using Assets.Scripts.Components.NavigationHelpers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Reads keys and mouse each frame and raises the navigation events.
    /// </summary>
    public class InputsController : MonoBehaviour
    {
        public static InputsController Instance { get; private set; }

        /// <summary>
        /// Raised when a view is submitted, with that view.
        /// </summary>
        public static event Action<ViewComponent> OnSubmit;

        public event Action OnMouseMove;

        public event Action OnAnyNavigationKeyPressed;

        public bool HasMouseMovedThisFrame { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
