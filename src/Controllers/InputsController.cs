/*
 * Turns raw keyboard and mouse input into UI navigation each frame. A mouse move switches the
 * NavigationController to mouse mode. Arrow keys move the EventSystem selection inside the focused
 * view, and Return submits the selected control and then the view. Navigate tries three sources in
 * order: dynamic targets, then the selectable's own navigation, then hierarchy order. A key that
 * moves nothing is handed to the view. NavigationController.Instance must be set before any mouse
 * move or key press is handled, since both paths dereference it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Reads keys and mouse each frame and raises the navigation events.
    /// </summary>
    public class InputsController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; when there are several instances, the last one to wake is kept.
        /// </summary>
        public static InputsController Instance { get; private set; }

        /// <summary>
        /// Raised when a view is submitted, with that view.
        /// </summary>
        public static event Action<ViewComponent> OnSubmit;

        /// <summary>
        /// Raised at most once per frame, and only in frames where the pointer position changed
        /// since the previous frame.
        /// </summary>
        public event Action OnMouseMove;

        /// <summary>
        /// Raised for every arrow key press before any check, so it fires even when no EventSystem
        /// exists or an input field is taking the keys.
        /// </summary>
        public event Action OnAnyNavigationKeyPressed;

        /// <summary>
        /// Recomputed at the start of every Update against the position stored in the previous
        /// frame.
        /// </summary>
        public bool HasMouseMovedThisFrame { get; private set; }

        /// <summary>
        /// Seeded in Awake so the first Update does not count the starting pointer position as a
        /// move.
        /// </summary>
        private Vector3 _lastMousePosition;

        private void Awake()
        {
            Instance = this;
            _lastMousePosition = Input.mousePosition;
        }

        private void Update()
        {
            Vector3 mousePosition = Input.mousePosition;
            HasMouseMovedThisFrame = mousePosition != _lastMousePosition;
            _lastMousePosition = mousePosition;
            // Mouse handling runs before the keys. In a frame with both a move and an arrow key,
            // Navigate runs last and leaves mouse mode off.
            if (HasMouseMovedThisFrame)
            {
                NavigationController.Instance.IsMouseEnabled = true;
                OnMouseMove?.Invoke();
            }

            // The else-if chain handles at most one key per frame, by priority Up, Down, Left,
            // Right, Enter. If Up and Down go down together, only Up is handled.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Navigate(MoveDirection.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Navigate(MoveDirection.Down);
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Navigate(MoveDirection.Left);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Navigate(MoveDirection.Right);
            }
            else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                Submit();
            }
        }

        /// <summary>
        /// Moves the selection: the DynamicNavigation targets first, then the selectable's own
        /// navigation, then the nearest selectable of the focused view in that direction. When the
        /// selection cannot move, the focused view gets the key.
        /// </summary>
        private void Navigate(MoveDirection direction)
        {
            NavigationController.Instance.IsMouseEnabled = false;
            OnAnyNavigationKeyPressed?.Invoke();
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return;
            }

            GameObject selected = eventSystem.currentSelectedGameObject;
            // While an input field has focus, the arrows stay with its text cursor and the
            // selection does not move.
            if (IsTyping(selected))
            {
                return;
            }

            ViewComponent view = NavigationController.Instance.CurrentActiveView;
            List<Selectable> candidates = Candidates(view);
            // With nothing selected, or with a selection that was deactivated, the key only
            // selects the first candidate in hierarchy order and does not move. With no candidates
            // it does nothing.
            if (selected == null || !selected.activeInHierarchy)
            {
                if (candidates.Count > 0)
                {
                    eventSystem.SetSelectedGameObject(candidates[0].gameObject);
                }
                return;
            }

            // The ?? chain stops at the first source that returns a target. For example, a
            // DynamicNavigation target wins over an explicit navigation link on the same object.
            Selectable next = FromDynamicNavigation(selected, direction) ?? FromSelectable(selected, direction, candidates) ?? FromOrder(selected, direction, candidates);
            if (next != null)
            {
                eventSystem.SetSelectedGameObject(next.gameObject);
                return;
            }

            // Reached only when no source found a target, such as Up on the first candidate or
            // Down on the last.
            if (view == null)
            {
                return;
            }

            // Up has no case here, so an Up press that cannot move the selection is dropped.
            switch (direction)
            {
                case MoveDirection.Left:
                    view.OnLeft.Invoke();
                    break;
                case MoveDirection.Right:
                    view.OnRight.Invoke();
                    break;
                case MoveDirection.Down:
                    view.OnDown.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Submits the selected control (a Button clicks, a Toggle flips), then the focused view.
        /// </summary>
        private void Submit()
        {
            EventSystem eventSystem = EventSystem.current;
            GameObject selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            ViewComponent view = NavigationController.Instance.CurrentActiveView;
            // A focused input field stops both the control's submit and the view's. Otherwise the
            // view is notified even when nothing is selected.
            if (IsTyping(selected))
            {
                return;
            }

            if (selected != null && selected.activeInHierarchy)
            {
                // Execute calls only the handlers on the selected object itself, not those on its
                // parents.
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
            }

            if (view != null)
            {
                view.OnSubmit.Invoke();
                // The static event comes after the view's own OnSubmit, so its subscribers run
                // after the view's handlers.
                OnSubmit?.Invoke(view);
            }
        }

        /// <summary>
        /// A focused input field keeps the keys for its text.
        /// </summary>
        private static bool IsTyping(GameObject selected)
        {
            if (selected == null)
            {
                return false;
            }

            // Only input fields on the selected object itself are checked; one on a parent or
            // child does not count.
            foreach (InputField field in selected.GetComponents<InputField>())
            {
                if (field.isFocused)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The selectables that can take the selection, in hierarchy order: those of the focused
        /// view, or of the whole scene when no view has the focus.
        /// </summary>
        private static List<Selectable> Candidates(ViewComponent view)
        {
            var candidates = new List<Selectable>();
            // By default GetComponentsInChildren skips inactive objects and includes the view's
            // own object. It returns depth-first hierarchy order, which is the order FromOrder
            // steps through.
            IEnumerable<Selectable> all = view != null ? view.GetComponentsInChildren<Selectable>() : AllSelectables();
            foreach (Selectable selectable in all)
            {
                // A selectable with navigation mode None is left out both of the first selection
                // and of hierarchy stepping.
                if (selectable.isActiveAndEnabled && selectable.IsInteractable() && selectable.navigation.mode != Navigation.Mode.None)
                {
                    candidates.Add(selectable);
                }
            }

            return candidates;
        }

        private static IEnumerable<Selectable> AllSelectables()
        {
            var all = new List<Selectable>();
            // Only the roots of the active scene are searched; selectables in other loaded scenes
            // are never candidates.
            foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            {
                all.AddRange(root.GetComponentsInChildren<Selectable>());
            }

            return all;
        }

        private static Selectable FromDynamicNavigation(GameObject selected, MoveDirection direction)
        {
            // Components are tried in the order returned, and each list in its own order. The
            // first target that is live, enabled and interactable wins, even one outside the
            // focused view.
            foreach (DynamicNavigation navigation in selected.GetComponents<DynamicNavigation>())
            {
                // OnTop serves as the list for Up.
                List<Selectable> targets = direction == MoveDirection.Up ? navigation.OnTop
                    : direction == MoveDirection.Down ? navigation.OnDown
                    : direction == MoveDirection.Left ? navigation.OnLeft
                    : navigation.OnRight;
                foreach (Selectable target in targets)
                {
                    if (target != null && target.isActiveAndEnabled && target.IsInteractable())
                    {
                        return target;
                    }
                }
            }

            return null;
        }

        private static Selectable FromSelectable(GameObject selected, MoveDirection direction, List<Selectable> candidates)
        {
            foreach (Selectable selectable in selected.GetComponents<Selectable>())
            {
                Selectable target = direction == MoveDirection.Up ? selectable.FindSelectableOnUp()
                    : direction == MoveDirection.Down ? selectable.FindSelectableOnDown()
                    : direction == MoveDirection.Left ? selectable.FindSelectableOnLeft()
                    : selectable.FindSelectableOnRight();
                // An Explicit link is followed wherever it points. An automatic one is kept only
                // if its target is a candidate, so automatic navigation cannot leave the focused
                // view.
                if (target != null && (selectable.navigation.mode == Navigation.Mode.Explicit || candidates.Contains(target)))
                {
                    return target;
                }
            }

            return null;
        }

        /// <summary>
        /// Nothing is laid out here, so the nearest selectable in a direction is the next one in
        /// hierarchy order (down, right) or the previous one (up, left).
        /// </summary>
        private static Selectable FromOrder(GameObject selected, MoveDirection direction, List<Selectable> candidates)
        {
            // A selection outside the candidate list, such as one in another view, gives null
            // here.
            int index = candidates.FindIndex(k => k.gameObject == selected);
            if (index < 0)
            {
                return null;
            }

            // Example: with candidates [A, B, C] and B selected, Down or Right gives C and Up or
            // Left gives A. Up from A gives index -1 and null; there is no wrap-around.
            int step = direction == MoveDirection.Down || direction == MoveDirection.Right ? 1 : -1;
            int next = index + step;
            return next >= 0 && next < candidates.Count ? candidates[next] : null;
        }
    }
}
