using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Theme
{
    /// <summary>
    /// One variation of a theme ("&lt;theme&gt;_&lt;variation&gt;"): the layout of its menus and
    /// synopsis, loaded from the resources.
    /// </summary>
    public class ThemeSettings : ScriptableObject
    {
        /// <summary>
        /// The theme this variation belongs to.
        /// </summary>
        public string AssetsPackageName;

        public MenuSettings[] MenuSettings;

        public SynopsisSettings MovieSynopsisSettings;
    }
}
