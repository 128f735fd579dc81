using System;
using Valvatro.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Components.TaskList
{
    /// <summary>
    /// The task list view.
    /// </summary>
    public class TaskNotificatorComponent : MonoBehaviour
    {
        public static TaskNotificatorComponent Instance { get; private set; }

        /// <summary>
        /// Tells whether the modal task list may close.
        /// </summary>
        public Func<TaskListResult, bool> CheckDestroyModal { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        public void AskToRefresh()
        {
            throw new NotImplementedException();
        }

        public static bool IsRequiredTaskOver(TaskListResult taskList)
        {
            throw new NotImplementedException();
        }
    }
}
