using System;
using UnityEngine;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// The options view.
    /// </summary>
    public class NeoOptionsView : MonoBehaviour
    {
        /// <summary>
        /// Applies the theme chosen in the theme selector.
        /// </summary>
        public static void ThemeChanged(string themeName)
        {
            throw new NotImplementedException();
        }
    }
}
