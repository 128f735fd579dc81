// Stand-in for the Unity engine: Coroutine (a running IEnumerator and what it waits for).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            None,
            Frame,
            Seconds,
            EndOfFrame,
            Coroutine,
            AsyncOperation
        }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> _waiters = new List<Coroutine>();
        private Wait _wait;
        private int _yieldFrame;
        private float _resumeTime;
        private Coroutine _waitedCoroutine;
        private AsyncOperation _waitedOperation;
        private bool _stepping;
        internal bool _done;
        internal bool _stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }

        internal bool Running => !_done && !_stopped;

        /// <summary>Stopped by StopCoroutine or with its owner: whoever waits for it never resumes, as in the engine.</summary>
        internal void Stop()
        {
            _stopped = true;
            EngineHost.Coroutines.Remove(this);
        }

        /// <summary>Resumes it when what it waits for is over (frame phase); end-of-frame waits resume in the end-of-frame phase.</summary>
        internal void Resume(bool endOfFramePhase)
        {
            if (!Running || _stepping)
            {
                return;
            }
            if (_owner._destroyed || !_owner.gameObject.Live)
            {
                Stop();
                return;
            }
            if (endOfFramePhase)
            {
                if (_wait == Wait.EndOfFrame && _yieldFrame <= Time.frameCount)
                {
                    Step();
                }
                return;
            }
            if (_yieldFrame >= Time.frameCount)
            {
                return;
            }
            switch (_wait)
            {
                case Wait.Frame:
                    Step();
                    break;
                case Wait.Seconds:
                    if (Time.time >= _resumeTime)
                    {
                        Step();
                    }
                    break;
                case Wait.AsyncOperation:
                    if (_waitedOperation.isDone)
                    {
                        Step();
                    }
                    break;
            }
        }

        /// <summary>Runs the routine up to its next wait.</summary>
        internal void Step()
        {
            _stepping = true;
            try
            {
                while (Running)
                {
                    IEnumerator top = _stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish();
                        return;
                    }
                    if (!Running)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        _stack.Pop();
                        if (_stack.Count == 0)
                        {
                            Finish();
                            return;
                        }
                        continue;
                    }
                    if (SetWait(top.Current))
                    {
                        return;
                    }
                }
            }
            finally
            {
                _stepping = false;
            }
        }

        /// <summary>Records what the routine yielded; false when it goes on at once (a nested routine, a finished coroutine).</summary>
        private bool SetWait(object yielded)
        {
            _yieldFrame = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds seconds:
                    _wait = Wait.Seconds;
                    _resumeTime = Time.time + seconds.m_Seconds;
                    return true;
                case WaitForEndOfFrame _:
                    _wait = Wait.EndOfFrame;
                    if (EngineHost.InEndOfFrame)
                    {
                        _yieldFrame = Time.frameCount + 1;
                    }
                    return true;
                case Coroutine other:
                    if (other._done)
                    {
                        return false;
                    }
                    _wait = Wait.Coroutine;
                    _waitedCoroutine = other;
                    other._waiters.Add(this);
                    return true;
                case AsyncOperation operation:
                    _wait = Wait.AsyncOperation;
                    _waitedOperation = operation;
                    return true;
                case IEnumerator nested:
                    _stack.Push(nested);
                    return false;
                // Anything else, null included, waits one frame; WaitForFixedUpdate lands here too
                // and resumes in the next frame's pass, whereas Unity resumes it after the physics
                // step.
                default:
                    _wait = Wait.Frame;
                    return true;
            }
        }

        private void Finish()
        {
            _done = true;
            EngineHost.Coroutines.Remove(this);
            foreach (Coroutine waiter in _waiters.ToArray())
            {
                if (waiter.Running && waiter._wait == Wait.Coroutine && waiter._waitedCoroutine == this)
                {
                    waiter._wait = Wait.None;
                    waiter._waitedCoroutine = null;
                    if (waiter._owner._destroyed || !waiter._owner.gameObject.Live)
                    {
                        waiter.Stop();
                    }
                    else if (!waiter._stepping)
                    {
                        waiter.Step();
                    }
                }
            }
            _waiters.Clear();
        }
    }
}
