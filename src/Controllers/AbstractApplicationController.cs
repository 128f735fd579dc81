using System;
using System.Collections;
using Assets.Scripts.Components.TaskList;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Base of the scene's application controller (ValvatroController): the exit callback, the task
    /// list and the canvas raycasters.
    /// </summary>
    public abstract class AbstractApplicationController : MonoBehaviour
    {
        /// <summary>
        /// Called when the user asks to leave the application.
        /// </summary>
        public Action OnExit { get; set; }

        public void ShowTaskList(string collection)
        {
            StartCoroutine(ShowTaskListCoroutine(collection, null));
        }

        /// <summary>
        /// Opens the task list of the collection and hands back its view.
        /// </summary>
        public IEnumerator ShowTaskListCoroutine(string collection, Action<TaskNotificatorComponent> onLoaded)
        {
            return TaskNotificatorComponent.Instance.Show(collection, onLoaded);
        }

        /// <summary>
        /// Turns the raycasters of the canvases on or off, so the mouse can click them or not.
        /// </summary>
        public void SetCanvasRaycasterActive(bool isActive)
        {
            foreach (GraphicRaycaster raycaster in FindObjectsOfType<GraphicRaycaster>())
            {
                raycaster.enabled = isActive;
            }
        }
    }
}
