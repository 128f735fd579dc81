using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// Base for the settings views; the first and last elements let the parent link keyboard and
    /// pad navigation across views.
    /// </summary>
    public abstract class ViewSettings : MonoBehaviour
    {
        public abstract void Init(SettingsComponent parent);

        public abstract void Save();

        public abstract void InitNavigation();

        /// <summary>
        /// Retourne le premier Selectable de la liste des navigations du component
        /// </summary>
        public abstract Selectable GetFirstElement();

        /// <summary>
        /// Retourne le dernier Selectable de la liste des navigations du component
        /// </summary>
        public abstract Selectable GetLastElement();
    }
}
