using UnityEngine;

namespace Assets.Scripts.Components.Layout
{
    /// <summary>
    /// An element whose size follows the grid layout of the theme.
    /// </summary>
    public class LayoutGridElement : MonoBehaviour
    {
        /// <summary>
        /// The grid cell that lays this element out: the GridElement on this object or above it.
        /// </summary>
        private GridElement _handler;

        /// <summary>
        /// Registers the element to the handler that lays out the grid.
        /// </summary>
        public void RegisterToHandler()
        {
            for (Transform t = transform; t != null && _handler == null; t = t.parent)
            {
                GridElement[] gridElements = t.GetComponents<GridElement>();
                _handler = gridElements.Length > 0 ? gridElements[0] : null;
            }
        }

        /// <summary>
        /// Computes the size and position of the element again.
        /// </summary>
        public void Recalculate()
        {
            if (_handler == null)
            {
                return;
            }

            RectTransform rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(_handler.CellSizeX * _handler.RelativeSize.x, _handler.CellSizeY * _handler.RelativeSize.y);
            rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
