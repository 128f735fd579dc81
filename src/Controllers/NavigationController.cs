using Assets.Scripts.Components.NavigationHelpers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Tracks the focused view and the input mode (keys or mouse).
    /// </summary>
    public class NavigationController : MonoBehaviour
    {
        public static NavigationController Instance { get; private set; }

        public bool IsMouseEnabled { get; set; }

        /// <summary>
        /// The view that has the focus.
        /// </summary>
        public ViewComponent CurrentActiveView { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// True when the focused view must not be covered by the screensaver.
        /// </summary>
        public bool IsCurrentViewForbidsScreenSaver()
        {
            return CurrentActiveView != null && CurrentActiveView.ForbidsScreenSaver;
        }
    }
}
