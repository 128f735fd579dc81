using System;
using Assets.Scripts.Components.Menu;
using UnityEngine;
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
            throw new NotImplementedException();
        }

        /// <summary>
        /// Replaces every model of the list.
        /// </summary>
        public void Replace(T[] models)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Makes navigation leave the entrance trigger towards selectable on that side.
        /// </summary>
        public void ChangeEntranceTriggerNavigation(NavDirection direction, Selectable selectable)
        {
            throw new NotImplementedException();
        }
    }
}
