using UnityEngine;
using Valvatro.Api.Common;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// How a theme lays out one menu's grid of buttons.
    /// </summary>
    [System.Serializable]
    public class MenuSettings
    {
        public MenuCode MenuCode;

        /// <summary>
        /// Set for a menu that scrolls; null for a fixed one.
        /// </summary>
        public ScrollMenuSettings ScrollMenuSettings;

        public int LeftMarginInPixel;

        public int RightMarginInPixel;

        public Vector2Int ButtonSizeInPixel;

        public Vector2Int ButtonSpacingInPixel;
    }
}
