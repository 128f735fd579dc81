using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Base of the tasks the client runs itself (scan, poster preload), shown in the task list.
    /// </summary>
    public abstract class ClientTask : MonoBehaviour
    {
        private volatile bool _isCancelled;

        /// <summary>
        /// Set by Cancel; work on a worker thread stops when it sees it.
        /// </summary>
        public bool IsCancelled
        {
            get { return _isCancelled; }
        }

        public TaskItemModel TaskItemModel { get; protected set; }

        protected abstract TaskItemModel InitTaskItemModel();

        protected abstract IEnumerator ProtectedRun();

        /// <summary>
        /// Runs the task while it is listed by the ClientTasksController; a cancel stops it at its next
        /// yield, at any depth, and its finally blocks run. The component goes away at the end.
        /// </summary>
        public IEnumerator Run()
        {
            TaskItemModel = InitTaskItemModel();
            ClientTasksController.Instance.Add(this);
            RefreshTaskList();

            var stack = new Stack<IEnumerator>();
            stack.Push(ProtectedRun());
            try
            {
                while (stack.Count > 0 && !_isCancelled)
                {
                    var current = stack.Peek();
                    bool hasNext;
                    try
                    {
                        hasNext = current.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        yield break;
                    }

                    if (!hasNext)
                    {
                        (stack.Pop() as IDisposable)?.Dispose();
                        continue;
                    }

                    var nested = current.Current as IEnumerator;
                    if (nested != null)
                    {
                        stack.Push(nested);
                        continue;
                    }

                    yield return current.Current;
                }
            }
            finally
            {
                while (stack.Count > 0)
                {
                    (stack.Pop() as IDisposable)?.Dispose();
                }
                ClientTasksController.Instance.Remove(this);
                RefreshTaskList();
                Destroy(this);
            }
        }

        public void Cancel()
        {
            _isCancelled = true;
        }

        private static void RefreshTaskList()
        {
            if (TaskNotificatorComponent.Instance != null)
            {
                TaskNotificatorComponent.Instance.AskToRefresh();
            }
        }
    }
}
