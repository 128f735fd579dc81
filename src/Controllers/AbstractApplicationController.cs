using System;
using System.Collections;
using Assets.Scripts.Components.TaskList;
using UnityEngine;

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
            throw new NotImplementedException();
        }

        /// <summary>
        /// Turns the raycasters of the canvases on or off, so the mouse can click them or not.
        /// </summary>
        public void SetCanvasRaycasterActive(bool isActive)
        {
            throw new NotImplementedException();
        }
    }
}
