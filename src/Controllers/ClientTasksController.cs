using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.ClientTasks;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps track of the tasks the client runs itself (ClientTask components).
    /// </summary>
    public class ClientTasksController
    {
        public static ClientTasksController Instance { get; private set; } = new ClientTasksController();

        private readonly List<ClientTask> _tasks = new List<ClientTask>();

        /// <summary>
        /// Starts again with no task known.
        /// </summary>
        public static void ResetTaskController()
        {
            Instance = new ClientTasksController();
        }

        /// <summary>
        /// Number of client tasks still queued or running.
        /// </summary>
        public int Count
        {
            get
            {
                lock (_tasks)
                {
                    return _tasks.Count;
                }
            }
        }

        /// <summary>
        /// The client tasks still queued or running, oldest first.
        /// </summary>
        public ClientTask[] Tasks
        {
            get
            {
                lock (_tasks)
                {
                    return _tasks.ToArray();
                }
            }
        }

        public void Add(ClientTask task)
        {
            lock (_tasks)
            {
                if (!_tasks.Contains(task)) _tasks.Add(task);
            }
        }

        public void Remove(ClientTask task)
        {
            lock (_tasks)
            {
                _tasks.Remove(task);
            }
        }

        /// <summary>
        /// Cancels the internal scan task, if one runs.
        /// </summary>
        public void CancelInternalScanIfNecessary()
        {
            foreach (var scanTask in Tasks.OfType<InternalScanTask>())
            {
                scanTask.Cancel();
            }
        }
    }
}
