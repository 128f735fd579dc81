// Stand-in for the Unity engine: the player loop that the start program and the tests drive (scene, frames, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object target, float time)> PendingDestroys = new List<(Object, float)>();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static double _lastFrameClock;
        private static bool _quitSent;

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        internal static bool InEndOfFrame;

        /// <summary>Set once Application.Quit() has been called (the process is not ended).</summary>
        public static bool QuitRequested => Application._quitRequested;

        /// <summary>Runs one frame: time, input, Start, Update, Invoke, coroutines, LateUpdate, destroys, end of frame.</summary>
        /// <param name="deltaTime">-1: the real time elapsed since the previous frame; else a fixed step in seconds.</param>
        public static void RunFrame(float deltaTime = -1)
        {
            double now = Clock.Elapsed.TotalSeconds;
            float step = deltaTime < 0 ? (float)(now - _lastFrameClock) : deltaTime;
            _lastFrameClock = now;
            Time.Advance(step);
            Input.NextFrame();

            // This frame sends no FixedUpdate and no OnGUI, which Unity's player loop calls each
            // frame as due; scripts relying on them get no calls here.
            RunStarts();
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour._started && behaviour._enableCalled && !behaviour._destroyed)
                {
                    Messages.Send(behaviour, "Update");
                }
            }
            RunInvokes();
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                coroutine.Resume(false);
            }
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour._started && behaviour._enableCalled && !behaviour._destroyed)
                {
                    Messages.Send(behaviour, "LateUpdate");
                }
            }
            RunDestroys();

            InEndOfFrame = true;
            try
            {
                foreach (Coroutine coroutine in Coroutines.ToArray())
                {
                    coroutine.Resume(true);
                }
            }
            finally
            {
                InEndOfFrame = false;
            }
            RunDestroys();

            // Only OnApplicationQuit goes out, once, at the end of the frame in which Quit was
            // called; Unity would then also tear the scene down with OnDisable and OnDestroy,
            // which here only Reset does.
            if (Application._quitRequested && !_quitSent)
            {
                _quitSent = true;
                foreach (MonoBehaviour behaviour in Behaviours.ToArray())
                {
                    if (!behaviour._destroyed)
                    {
                        Messages.Send(behaviour, "OnApplicationQuit");
                    }
                }
            }
        }

        /// <summary>Runs frames until the condition holds (tested before each frame) or maxFrames have run; returns the frames run.</summary>
        public static int RunUntil(Func<bool> condition, int maxFrames, float deltaTime = -1)
        {
            int frames = 0;
            while (frames < maxFrames && !condition())
            {
                RunFrame(deltaTime);
                frames++;
            }
            return frames;
        }

        public static void RunFrames(int count, float deltaTime = -1)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every script, as the engine does when the application loses or regains focus.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour._destroyed)
                {
                    Messages.Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>
        /// Marks an object (a container of the scene, such as a section) as held in full by the scene:
        /// asking it for a component it lacks no longer adds one.
        /// </summary>
        public static void HoldInFull(GameObject gameObject)
        {
            gameObject._placeholder = false;
        }

        /// <summary>Makes an asset that the scene holds and no file does loadable by Resources.Load at its path.</summary>
        public static void AddAsset(string path, Object asset)
        {
            Resources.Add(path, asset);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run), and clears input, time, coroutines, Invoke calls and loaded assets.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                DestroyNow(root);
            }
            Roots.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            PendingDestroys.Clear();
            _lastFrameClock = Clock.Elapsed.TotalSeconds;
            _quitSent = false;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            OnReset();
        }

        /// <summary>Written by a part that keeps state of its own (the UI part: EventSystem.current).</summary>
        static partial void OnReset();

        /// <summary>The root objects of the scene, in order (those kept by DontDestroyOnLoad too).</summary>
        internal static List<GameObject> RootObjects()
        {
            // Unity moves DontDestroyOnLoad objects into a scene of their own, so its scene root
            // lists leave them out; here they stay in this one list.
            return Roots.FindAll(root => !root._destroyed);
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                foreach (Component component in LiveComponents(root))
                {
                    yield return component;
                }
            }
        }

        private static IEnumerable<Component> LiveComponents(GameObject go)
        {
            if (!go.Live)
            {
                yield break;
            }
            foreach (Component component in go._components.ToArray())
            {
                yield return component;
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                foreach (Component component in LiveComponents(child.gameObject))
                {
                    yield return component;
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (go._inScene)
            {
                Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            Roots.Remove(go);
        }

        internal static List<GameObject> RootList => Roots;

        internal static void RegisterBehaviour(MonoBehaviour behaviour)
        {
            Behaviours.Add(behaviour);
        }

        internal static void UnregisterBehaviour(MonoBehaviour behaviour)
        {
            Behaviours.Remove(behaviour);
        }

        /// <summary>The object (now active in the scene) wakes up: Awake and OnEnable on each component, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                if (!go.Live)
                {
                    return;
                }
                if (!component._destroyed)
                {
                    component.EngineActivated();
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (go.Live && child.gameObject._activeSelf && !child._destroyed)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>The object stops being active: OnDisable on each component (coroutines stop), then its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                if (!component._destroyed)
                {
                    component.EngineDeactivated();
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> pending = Behaviours.FindAll(b => !b._started && b._enableCalled && !b._destroyed);
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour behaviour in pending)
                {
                    if (behaviour._started || !behaviour._enableCalled || behaviour._destroyed)
                    {
                        continue;
                    }
                    behaviour._started = true;
                    if (Messages.Send(behaviour, "Start") is IEnumerator routine && behaviour.gameObject.Live)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.ToArray())
            {
                if (!Invokes.Contains(call))
                {
                    continue;
                }
                if (call.Target._destroyed)
                {
                    Invokes.Remove(call);
                    continue;
                }
                if (call.Frame >= Time.frameCount || Time.time < call.DueTime)
                {
                    continue;
                }
                if (call.RepeatRate > 0)
                {
                    call.DueTime += call.RepeatRate;
                    call.Frame = Time.frameCount;
                }
                else
                {
                    Invokes.Remove(call);
                }
                if (Messages.Find(call.Target.GetType(), call.MethodName, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.MethodName + " couldn't be called.");
                    continue;
                }
                Messages.Send(call.Target, call.MethodName);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            PendingDestroys.Add((target, Time.time + delay));
        }

        private static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                List<(Object target, float time)> due = PendingDestroys.FindAll(p => p.time <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                PendingDestroys.RemoveAll(p => p.time <= Time.time);
                foreach ((Object target, float _) in due)
                {
                    DestroyNow(target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target is null || target._destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
                    break;
                case Component component:
                    component.EngineDestroyed();
                    component._gameObject._components.Remove(component);
                    component._destroyed = true;
                    break;
                case ScriptableObject scriptable:
                    Messages.Send(scriptable, "OnDisable");
                    Messages.Send(scriptable, "OnDestroy");
                    scriptable._destroyed = true;
                    break;
                default:
                    target._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._destroying)
            {
                return;
            }
            MarkDestroying(go);
            if (go.Live)
            {
                Deactivate(go);
            }
            CallDestroyed(go);
            MarkDestroyed(go);
            Transform parent = go.transform._parent;
            if (parent is not null)
            {
                parent._children.Remove(go.transform);
            }
            else
            {
                Roots.Remove(go);
            }
        }

        private static void MarkDestroying(GameObject go)
        {
            go._destroying = true;
            foreach (Transform child in go.transform._children)
            {
                MarkDestroying(child.gameObject);
            }
        }

        private static void CallDestroyed(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                component.EngineDestroyed();
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                CallDestroyed(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component component in go._components)
            {
                component._destroyed = true;
            }
            foreach (Transform child in go.transform._children)
            {
                MarkDestroyed(child.gameObject);
            }
            go._destroyed = true;
        }
    }
}
