using UnityEngine;

namespace Assets.Scripts.Components.Layout
{
    /// <summary>
    /// Size of an element laid out on a grid: the cell size times the relative size.
    /// </summary>
    public class GridElement : MonoBehaviour
    {
        public float CellSizeX;

        public float CellSizeY;

        public Vector2 RelativeSize = Vector2.one;
    }
}
