using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Listens to the keys on the root object of the scene.
    /// </summary>
    public class KeyListenerComponent : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Back();
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                Search();
            }
        }

        /// <summary>
        /// F3, as the scene's search button: from the menus, the search view opens with its field
        /// focused.
        /// </summary>
        private static void Search()
        {
            ViewComponent view = NavigationController.Instance.CurrentActiveView;
            if (view != null && view.GetComponents<BaseMenuComponent>().Length > 0)
            {
                ValvatroController.Instance.SearchCoroutine();
            }
        }

        /// <summary>
        /// Escape: the selection or the focused view cancels (a popup closes); otherwise the
        /// application is asked to exit.
        /// </summary>
        private void Back()
        {
            EventSystem eventSystem = EventSystem.current;
            GameObject selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            if (selected != null)
            {
                // A focused input field cancels its own edit.
                foreach (InputField field in selected.GetComponents<InputField>())
                {
                    if (field.isFocused)
                    {
                        return;
                    }
                }
            }

            ViewComponent view = NavigationController.Instance.CurrentActiveView;
            GameObject from = selected != null && selected.activeInHierarchy && (view == null || view.Contains(selected)) ? selected : view != null ? view.gameObject : null;
            for (Transform t = from != null ? from.transform : null; t != null; t = t.parent)
            {
                if (ExecuteEvents.Execute(t.gameObject, new BaseEventData(eventSystem), ExecuteEvents.cancelHandler))
                {
                    return;
                }
            }

            if (ValvatroController.Instance != null)
            {
                ValvatroController.Instance.CheckExit();
            }
        }
    }
}
