using System;
using UnityEngine;

namespace Assets.Scripts.Components.Layout
{
    /// <summary>
    /// An element whose size follows the grid layout of the theme.
    /// </summary>
    public class LayoutGridElement : MonoBehaviour
    {
        /// <summary>
        /// Registers the element to the handler that lays out the grid.
        /// </summary>
        public void RegisterToHandler()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Computes the size and position of the element again.
        /// </summary>
        public void Recalculate()
        {
            throw new NotImplementedException();
        }
    }
}
