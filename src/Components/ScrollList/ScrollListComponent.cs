using System.Collections.Generic;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScrollList
{
    /// <summary>
    /// A scrolling list of T models, each drawn by an instance of the element prefab
    /// (an AbstractScrollListElementComponent); DataContext is handed to the elements.
    /// </summary>
    public class ScrollListComponent<T, TDataContext> : MonoBehaviour
    {
        public bool IsVertical = true;

        public float SpacingInPixel;

        public RectOffset PaddingInPixel = new RectOffset();

        /// <summary>
        /// The selectable that navigation enters the list through.
        /// </summary>
        public Selectable EntranceListTrigger;

        public TDataContext DataContext { get; private set; }

        private GameObject _elementPrefab;

        private readonly List<AbstractScrollListElementComponent<T, TDataContext>> _elements = new List<AbstractScrollListElementComponent<T, TDataContext>>();

        /// <summary>
        /// Entering the list through its trigger selects its first element; an empty list keeps
        /// the selection on the trigger.
        /// </summary>
        private void Update()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || EntranceListTrigger == null || _elements.Count == 0 || eventSystem.currentSelectedGameObject != EntranceListTrigger.gameObject)
            {
                return;
            }

            Selectable first = SelectableOf(_elements[0]);
            if (first != null)
            {
                eventSystem.SetSelectedGameObject(first.gameObject);
            }
        }

        public void Init(GameObject elementPrefab, TDataContext dataContext)
        {
            _elementPrefab = elementPrefab;
            DataContext = dataContext;
        }

        /// <summary>
        /// Appends the models to the list.
        /// </summary>
        public void Add(T[] models)
        {
            foreach (T model in models)
            {
                GameObject elementObject = Instantiate(_elementPrefab, transform);
                var element = elementObject.GetComponent<AbstractScrollListElementComponent<T, TDataContext>>();
                element.Init(model, _elements.Count, this);
                _elements.Add(element);
            }

            LinkElements();
        }

        /// <summary>
        /// Replaces every model of the list.
        /// </summary>
        public void Replace(T[] models)
        {
            foreach (var element in _elements)
            {
                Destroy(element.gameObject);
            }

            _elements.Clear();
            Add(models);
        }

        /// <summary>
        /// Makes navigation leave the entrance trigger towards selectable on that side.
        /// </summary>
        public void ChangeEntranceTriggerNavigation(NavDirection direction, Selectable selectable)
        {
            DynamicNavigation[] navigations = EntranceListTrigger.GetComponents<DynamicNavigation>();
            DynamicNavigation navigation = navigations.Length > 0 ? navigations[0] : EntranceListTrigger.gameObject.AddComponent<DynamicNavigation>();
            List<Selectable> side = direction == NavDirection.Up ? navigation.OnTop
                : direction == NavDirection.Down ? navigation.OnDown
                : direction == NavDirection.Left ? navigation.OnLeft
                : navigation.OnRight;
            side.Clear();
            side.Add(selectable);
        }

        /// <summary>
        /// Each element navigates to its neighbours along the list.
        /// </summary>
        private void LinkElements()
        {
            for (int i = 0; i < _elements.Count; i++)
            {
                Selectable previous = i > 0 ? SelectableOf(_elements[i - 1]) : null;
                Selectable next = i < _elements.Count - 1 ? SelectableOf(_elements[i + 1]) : null;
                if (IsVertical)
                {
                    _elements[i].SetNavigation(previous, next, null, null);
                }
                else
                {
                    _elements[i].SetNavigation(null, null, previous, next);
                }
            }
        }

        private static Selectable SelectableOf(Component element)
        {
            Selectable[] selectables = element.GetComponentsInChildren<Selectable>();
            return selectables.Length > 0 ? selectables[0] : null;
        }
    }
}
