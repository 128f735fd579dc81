using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Base of the tasks the client runs itself (scan, poster preload), shown in the task list.
    /// </summary>
    public abstract class ClientTask : MonoBehaviour
    {
        public TaskItemModel TaskItemModel { get; protected set; }

        protected abstract TaskItemModel InitTaskItemModel();

        protected abstract IEnumerator ProtectedRun();

        public IEnumerator Run()
        {
            throw new NotImplementedException();
        }

        public void Cancel()
        {
            throw new NotImplementedException();
        }
    }
}
