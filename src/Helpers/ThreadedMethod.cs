/*
 * Starts the action on a background thread as soon as the object is built and lets a Unity
 * coroutine poll, once a frame, for its end. The worker stores any exception in Exception instead
 * of letting it escape. It sets the volatile _isOver last, in finally, so the main thread sees the
 * end whatever happened. Exception and HasTimedOut are meant to be read after WaitThreadOver ends.
 * A timeout only stops the waiting; the thread keeps running.
 */
using System;
using System.Collections;
using System.Threading;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Runs an action on a worker thread; a coroutine waits for it with WaitThreadOver.
    /// </summary>
    public class ThreadedMethod
    {
        private readonly Thread _thread;
        private readonly TimeSpan? _timeout;
        private readonly DateTime _started;
        private volatile bool _isOver;

        public Exception Exception { get; private set; }
        public bool HasTimedOut { get; private set; }

        public ThreadedMethod(Action action)
            : this(action, null)
        {
        }

        public ThreadedMethod(Action action, TimeSpan timeout)
            : this(action, (TimeSpan?)timeout)
        {
        }

        private ThreadedMethod(Action action, TimeSpan? timeout)
        {
            _timeout = timeout;
            _started = DateTime.Now;
            _thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Exception = e;
                }
                finally
                {
                    _isOver = true;
                }
            });
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Yields once a frame until the action has ended or the timeout has passed.
        /// </summary>
        public IEnumerator WaitThreadOver()
        {
            while (!_isOver)
            {
                // The timeout counts from construction, not from the first wait: a 5-second
                // timeout waited on 3 seconds later leaves about 2 seconds.
                if (_timeout.HasValue && DateTime.Now - _started > _timeout.Value)
                {
                    HasTimedOut = true;
                    yield break;
                }
                yield return null;
            }
        }
    }
}
