using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Components.Service
{
    /// <summary>
    /// Base of the request API: an HTTP listener that maps each request to an On(XRequest) method.
    /// Coroutines queued by the handlers run on the main thread.
    /// </summary>
    internal abstract class AbstractService : MonoBehaviour
    {
        private readonly Queue<IEnumerator> _coroutineQueue = new Queue<IEnumerator>();

        protected IEnumerator Init()
        {
            throw new NotImplementedException();
        }

        protected void AddCoroutine(IEnumerator coroutine)
        {
            lock (_coroutineQueue)
            {
                _coroutineQueue.Enqueue(coroutine);
            }
        }

        protected void StartCoroutinesInQueue()
        {
            lock (_coroutineQueue)
            {
                while (_coroutineQueue.Count > 0)
                {
                    StartCoroutine(_coroutineQueue.Dequeue());
                }
            }
        }

        protected void StartCoroutineAndWait(IEnumerator coroutine)
        {
            throw new NotImplementedException();
        }
    }
}
