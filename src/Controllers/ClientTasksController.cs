using System;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps track of the tasks the client runs itself (ClientTask components).
    /// </summary>
    public class ClientTasksController
    {
        public static ClientTasksController Instance { get; private set; } = new ClientTasksController();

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
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Cancels the internal scan task, if one runs.
        /// </summary>
        public void CancelInternalScanIfNecessary()
        {
            throw new NotImplementedException();
        }
    }
}
