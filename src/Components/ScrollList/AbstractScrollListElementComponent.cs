/*
 * Base for scroll-list row components. A list calls Init with a model, the row's index and itself;
 * Init stores them, lets the subclass redraw through Refresh, then places the row along the list
 * axis by its index. SetNavigation merges neighbour selectables into the DynamicNavigation
 * components under the row. Subclasses supply Refresh, Focused and Unfocused.
 */
using Assets.Scripts.Components.Layout;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScrollList
{
    public abstract class AbstractScrollListElementComponent<T, TDataContext> : MonoBehaviour
    {
        public abstract void Refresh();
        public abstract void Unfocused();
        public abstract void Focused();

        #region Public
        public int Index { get; set; }
        public ScrollListComponent<T, TDataContext> ScrollListParent { get; set; }
        public T Model { get; set; }

        /// <summary>
        /// Refresh runs before SetPosition. A subclass that resizes the RectTransform in Refresh is
        /// therefore placed using its new size.
        /// </summary>
        public void Init(T model, int index, ScrollListComponent<T, TDataContext> parent)
        {
            Model = model;
            Index = index;
            ScrollListParent = parent;
            Refresh();
            SetPosition(Index);
        }

        public void SetNavigation(Selectable up, Selectable down, Selectable left, Selectable right)
        {
            // Passing true includes inactive children, so navigation parts that are currently
            // hidden still receive their neighbours.
            DynamicNavigation[] dynamicNavigationArray = GetComponentsInChildren<DynamicNavigation>(true);

            if (dynamicNavigationArray == null) return;
            foreach (DynamicNavigation dynamicNavigation in dynamicNavigationArray)
            {
                // The Contains checks mean repeated calls add each target only once per direction.
                if (!dynamicNavigation.OnTop.Contains(up))
                {
                    dynamicNavigation.OnTop.Add(up);
                }

                if (!dynamicNavigation.OnDown.Contains(down))
                {
                    dynamicNavigation.OnDown.Add(down);
                }

                if (!dynamicNavigation.OnLeft.Contains(left))
                {
                    dynamicNavigation.OnLeft.Add(left);
                }

                if (!dynamicNavigation.OnRight.Contains(right))
                {
                    dynamicNavigation.OnRight.Add(right);
                }
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// The step is the element size plus spacing, offset by padding. Vertical lists grow
        /// downward, so y is negative. Example: height 50, spacing 10, top padding 5 and index 2
        /// give y = -2*(50+10) - 5 = -125. The cross axis keeps its current anchored value.
        /// </summary>
        private void SetPosition(int index)
        {
            // Without a parent there is no spacing or padding to use, so the row is left where it
            // is.
            if (ScrollListParent == null)
            {
                return;
            }

            float x, y;
            GridElement gridElementComponent = GetComponent<GridElement>();
            RectTransform rectTransformGameObject = GetComponent<RectTransform>();
            // Without a GridElement, the RectTransform size is the step. With one, the step is the
            // cell size times RelativeSize on that axis; for example, CellSizeX 100 and
            // RelativeSize.x 2 give 200 before spacing.
            if (gridElementComponent == null)
            {
                if (ScrollListParent.IsVertical)
                {
                    y = (-index) * (rectTransformGameObject.sizeDelta.y + ScrollListParent.SpacingInPixel) - ScrollListParent.PaddingInPixel.top;
                    x = rectTransformGameObject.anchoredPosition.x;
                }
                else
                {
                    y = rectTransformGameObject.anchoredPosition.y;
                    x = index * (rectTransformGameObject.sizeDelta.x + ScrollListParent.SpacingInPixel) + ScrollListParent.PaddingInPixel.left;
                }
            }
            else
            {
                if (ScrollListParent.IsVertical)
                {
                    y = (-index) * (gridElementComponent.CellSizeY * gridElementComponent.RelativeSize.y + ScrollListParent.SpacingInPixel) - ScrollListParent.PaddingInPixel.top;
                    x = rectTransformGameObject.anchoredPosition.x;
                }
                else
                {
                    y = rectTransformGameObject.anchoredPosition.y;
                    x = index * (gridElementComponent.CellSizeX * gridElementComponent.RelativeSize.x + ScrollListParent.SpacingInPixel) + ScrollListParent.PaddingInPixel.left;
                }
            }

            rectTransformGameObject.anchoredPosition = new Vector2(x, y);
        }
        #endregion
    }
}
