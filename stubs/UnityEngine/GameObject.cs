// Stand-in for the Unity engine: GameObject (components, activation, find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>False for a prefab asset and its children: they are never updated.</summary>
        internal bool _inScene;
        /// <summary>A blank prefab (or instance, or child of one) standing for a prefab that is not written.</summary>
        internal bool _placeholder;
        internal int _placeholderDepth;
        internal bool _dontDestroyOnLoad;
        internal bool _destroying;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true, false)
        {
            EngineHost.AddRoot(this);
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool inScene, bool rectTransform)
        {
            this.name = name;
            _inScene = inScene;
            Transform transform = rectTransform ? new RectTransform() : new Transform();
            transform._gameObject = this;
            _components.Add(transform);
        }

        public Transform transform => (Transform)_components[0];

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform._parent;
                return _activeSelf && !_destroyed && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Active in a scene: the object's components get their messages.</summary>
        internal bool Live => _inScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here, whereas Unity throws a
            // MissingReferenceException when SetActive is called on a destroyed object.
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool wasLive = Live;
            _activeSelf = value;
            bool isLive = Live;
            if (!wasLive && isLive)
            {
                EngineHost.Activate(this);
            }
            else if (wasLive && !isLive)
            {
                EngineHost.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform) && transform is RectTransform)
            {
                return transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransformWithRectTransform();
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && FindComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            Placeholders.Fill(component);
            if (Live)
            {
                component.EngineActivated();
            }
            return component;
        }

        private RectTransform ReplaceTransformWithRectTransform()
        {
            Transform old = transform;
            RectTransform rect = new RectTransform();
            rect._gameObject = this;
            rect.CopyTransformFrom(old);
            _components[0] = rect;
            old._destroyed = true;
            return rect;
        }

        /// <summary>The first component of the type, without the placeholder rule.</summary>
        internal Component FindComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (!component._destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            // Where Unity returns null for a missing component, this stub hands the search to
            // Placeholders.AddMissing instead.
            return FindComponent(type) ?? Placeholders.AddMissing(this, type);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (!component._destroyed && component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // When no component is found in the object or its children, the result comes from
            // Placeholders.AddMissing rather than Unity's plain null.
            return FindInChildren(this, type, includeInactive) ?? Placeholders.AddMissing(this, type);
        }

        private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return null;
            }
            Component component = go.FindComponent(type);
            if (component != null)
            {
                return component;
            }
            foreach (Transform child in go.transform._children)
            {
                component = FindInChildren(child.gameObject, type, includeInactive);
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform._children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t is not null; t = t._parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    Component component = t.gameObject.FindComponent(typeof(T));
                    if (component != null)
                    {
                        return (T)(object)component;
                    }
                }
            }
            // Reaching the top of the hierarchy without a match falls through to
            // Placeholders.AddMissing instead of Unity's null.
            return (T)(object)Placeholders.AddMissing(this, typeof(T));
        }

        /// <summary>An active object by name, or by path from a root ("a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in EngineHost.RootObjects())
                {
                    if (root.name != rootName || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject root in EngineHost.RootObjects())
            {
                GameObject found = FindByName(root, name);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform._children)
            {
                GameObject found = FindByName(child.gameObject, name);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
