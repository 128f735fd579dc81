using System;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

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
        /// Set on the prefab of a view that must not be covered by the screensaver.
        /// </summary>
        public bool ForbidsScreenSaver;

        private ViewComponent _previousView;
        private GameObject _previousSelection;

        /// <summary>
        /// Gives the focus to this view.
        /// </summary>
        public void FocusIn()
        {
            NavigationController navigation = NavigationController.Instance;
            if (navigation.CurrentActiveView != this)
            {
                _previousView = navigation.CurrentActiveView;
                _previousSelection = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                navigation.CurrentActiveView = this;
            }

            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected == null || !Contains(selected))
            {
                SelectFirst();
            }
        }

        /// <summary>
        /// Gives the focus back to the view that had it before.
        /// </summary>
        public void FocusOut()
        {
            NavigationController navigation = NavigationController.Instance;
            if (navigation == null || navigation.CurrentActiveView != this)
            {
                return;
            }

            // A view closed before this one hands its own previous view on.
            ViewComponent previous = _previousView;
            GameObject previousSelection = _previousSelection;
            var passed = new System.Collections.Generic.HashSet<ViewComponent>();
            // Destroyed views may point back at each other: each is passed once.
            while (!(previous is null) && previous == null && passed.Add(previous))
            {
                previousSelection = previous._previousSelection;
                previous = previous._previousView;
            }

            navigation.CurrentActiveView = previous;
            if (EventSystem.current == null)
            {
                return;
            }

            if (previousSelection != null && previousSelection.activeInHierarchy)
            {
                EventSystem.current.SetSelectedGameObject(previousSelection);
            }
            else if (previous != null)
            {
                previous.SelectFirst();
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        /// <summary>
        /// Selects the first active, interactable selectable of the view.
        /// </summary>
        private void SelectFirst()
        {
            if (EventSystem.current == null)
            {
                return;
            }

            foreach (Selectable selectable in GetComponentsInChildren<Selectable>())
            {
                if (selectable.isActiveAndEnabled && selectable.IsInteractable())
                {
                    EventSystem.current.SetSelectedGameObject(selectable.gameObject);
                    return;
                }
            }
        }

        /// <summary>
        /// True when the object is this view's or below it.
        /// </summary>
        public bool Contains(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t == transform)
                {
                    return true;
                }
            }

            return false;
        }

        private void OnDestroy()
        {
            FocusOut();
        }
    }
}
