using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class GUIHelper
    {
        /// <summary>
        /// Instantiates the prefab as a child of the parent object.
        /// </summary>
        public static GameObject Instanciate(GameObject prefab, GameObject parent)
        {
            return Object.Instantiate(prefab, parent.transform);
        }
    }
}
