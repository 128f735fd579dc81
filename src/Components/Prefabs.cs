using System;
using System.Collections;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Instantiates the views from their Resources path and hands back their component.
    /// Not to be confused with the path constants of ResourcesList.Prefabs.
    /// </summary>
    public class Prefabs : MonoBehaviour
    {
        public static Prefabs Instance { get; private set; }

        /// <summary>
        /// Prefab of the screensaver shown when the application sleeps.
        /// </summary>
        public GameObject ScreenSaver;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Instantiates the view at resourcePath in the popup section and hands its T component to
        /// onLoaded (which may be null).
        /// </summary>
        public IEnumerator InstanciatePopupComponentWithGrid<T>(string resourcePath, Action<T> onLoaded)
        {
            // A popup takes the focus; it gives it back when it is destroyed.
            return InstanciateAssetBundleView<T>(resourcePath, ValvatroController.Instance.PopupSection, component =>
            {
                ((Component)(object)component).GetComponent<ViewComponent>().FocusIn();
                onLoaded?.Invoke(component);
            });
        }

        /// <summary>
        /// Instantiates the view at resourcePath under parent and hands its T component to onLoaded.
        /// </summary>
        public IEnumerator InstanciateAssetBundleView<T>(string resourcePath, GameObject parent, Action<T> onLoaded)
        {
            GameObject view = Instantiate(Resources.Load<GameObject>(resourcePath), parent.transform);
            onLoaded?.Invoke(view.GetComponent<T>());
            yield break;
        }
    }
}
