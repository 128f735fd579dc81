// Stand-in for the Unity engine: Transform (hierarchy, position, scale, rotation angles).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalEulerAngles;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent is not null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount => _children.Count;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        /// <summary>World position: the parents' positions added up (scale and rotation are not applied).</summary>
        public Vector3 position
        {
            get { return _parent is null ? m_LocalPosition : _parent.position + m_LocalPosition; }
            set { m_LocalPosition = _parent is null ? value : value - _parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            // Stored as given, so -90 reads back as -90; Unity keeps a rotation and reads back
            // angles from 0 to 360, here 270.
            set { m_LocalEulerAngles = value; }
        }

        public Vector3 eulerAngles
        {
            // Parent and child angles are just summed and may leave 0 to 360, whereas Unity
            // combines the rotations.
            get { return _parent is null ? m_LocalEulerAngles : _parent.eulerAngles + m_LocalEulerAngles; }
            set { m_LocalEulerAngles = _parent is null ? value : value - _parent.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Each axis is added and wrapped alone; Unity's Rotate turns about local axes, so axes
            // interact.
            m_LocalEulerAngles = new Vector3(Mathf.Repeat(m_LocalEulerAngles.x + eulers.x, 360f), Mathf.Repeat(m_LocalEulerAngles.y + eulers.y, 360f), Mathf.Repeat(m_LocalEulerAngles.z + eulers.z, 360f));
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent))
            {
                return;
            }
            for (Transform t = p; t is not null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children.");
                    return;
                }
            }
            GameObject go = gameObject;
            bool wasLive = go.Live;
            Vector3 world = position;
            Vector3 worldAngles = eulerAngles;
            if (_parent is not null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                EngineHost.RemoveRoot(go);
            }
            _parent = p;
            if (p is not null)
            {
                p._children.Add(this);
            }
            else
            {
                EngineHost.AddRoot(go);
            }
            // localScale is left as it was, while Unity also keeps the world scale.
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = worldAngles;
            }
            bool isLive = go.Live;
            if (!wasLive && isLive)
            {
                EngineHost.Activate(go);
            }
            else if (wasLive && !isLive)
            {
                EngineHost.Deactivate(go);
            }
        }

        public int GetSiblingIndex()
        {
            if (_parent is not null)
            {
                return _parent._children.IndexOf(this);
            }
            return EngineHost.RootList.IndexOf(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent is not null)
            {
                List<Transform> siblings = _parent._children;
                siblings.Remove(this);
                siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
            }
            else if (EngineHost.RootList.Remove(gameObject))
            {
                List<GameObject> roots = EngineHost.RootList;
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), gameObject);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException, not Unity's
            // UnityException.
            return _children[index];
        }

        /// <summary>A child by name, or by path ("a/b"); inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy, so reparenting inside the loop still visits every child, unlike
            // Unity's live enumeration.
            return _children.ToArray().GetEnumerator();
        }

        /// <summary>Takes the place of another transform in the hierarchy (a Transform that becomes a RectTransform).</summary>
        internal void CopyTransformFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalEulerAngles = old.m_LocalEulerAngles;
            m_LocalScale = old.m_LocalScale;
            _parent = old._parent;
            if (_parent is not null)
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            foreach (Transform child in old._children)
            {
                child._parent = this;
                _children.Add(child);
            }
            old._children.Clear();
        }
    }
}
