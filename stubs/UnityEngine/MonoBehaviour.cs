// Stand-in for the Unity engine: MonoBehaviour (messages by name, coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _enableCalled;
        internal bool _started;

        internal override void EngineActivated()
        {
            if (!_awoken)
            {
                _awoken = true;
                EngineHost.RegisterBehaviour(this);
                Messages.Send(this, "Awake");
                if (_destroyed || !_gameObject.Live)
                {
                    return;
                }
            }
            if (enabled && !_enableCalled)
            {
                _enableCalled = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal override void EngineDeactivated()
        {
            if (_enableCalled)
            {
                _enableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        internal override void EngineEnabledChanged()
        {
            if (enabled && _awoken && !_enableCalled && _gameObject.Live)
            {
                _enableCalled = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!enabled && _enableCalled)
            {
                _enableCalled = false;
                Messages.Send(this, "OnDisable");
            }
        }

        internal override void EngineDestroyed()
        {
            if (_enableCalled)
            {
                _enableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            if (_awoken)
            {
                Messages.Send(this, "OnDestroy");
            }
            EngineHost.UnregisterBehaviour(this);
            StopAllCoroutines();
            CancelInvoke();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (_gameObject is null || !_gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in EngineHost.Coroutines.ToArray())
            {
                if (coroutine._owner == this && coroutine._routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineHost.Coroutines.ToArray())
            {
                if (coroutine._owner == this)
                {
                    coroutine.Stop();
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.Invokes.Add(new InvokeCall(this, methodName, time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unlike Unity, this stub does not check repeatRate; Unity throws a UnityException
            // when the repeat rate is zero or nearly zero.
            EngineHost.Invokes.Add(new InvokeCall(this, methodName, time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineHost.Invokes.RemoveAll(call => call.Target == this);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.Invokes.RemoveAll(call => call.Target == this && call.MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return EngineHost.Invokes.Exists(call => call.Target == this);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.Invokes.Exists(call => call.Target == this && call.MethodName == methodName);
        }
    }
}
