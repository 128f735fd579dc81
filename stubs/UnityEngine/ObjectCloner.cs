// Stand-in for the Unity engine: Instantiate (serialized fields copied, references into the clone remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, List<FieldInfo>> SerializedFieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null || original._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            switch (original)
            {
                case GameObject go:
                    return CloneGameObject(go, parent, worldPositionStays);
                case Component component:
                    GameObject clone = CloneGameObject(component.gameObject, parent, worldPositionStays);
                    return clone._components[component.gameObject._components.IndexOf(component)];
                case ScriptableObject scriptable:
                    ScriptableObject copy = (ScriptableObject)CreateInstance(scriptable.GetType());
                    CopySerializedFields(scriptable, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                    copy.name = scriptable.name + "(Clone)";
                    Messages.Send(copy, "Awake");
                    Messages.Send(copy, "OnEnable");
                    return copy;
                default:
                    Object asset = original.CloneShallow();
                    asset.name = original.name + "(Clone)";
                    return asset;
            }
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CreateShells(original, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component source)
                {
                    CopySerializedFields(source, pair.Value, map, 0);
                }
            }
            clone.name = original.name + "(Clone)";
            if (parent is not null)
            {
                clone.transform._parent = parent;
                parent._children.Add(clone.transform);
                if (worldPositionStays)
                {
                    clone.transform.position = original.transform.position;
                }
            }
            else
            {
                EngineHost.AddRoot(clone);
            }
            if (clone.Live)
            {
                EngineHost.Activate(clone);
            }
            return clone;
        }

        /// <summary>The clone's objects and components, fields not yet copied.</summary>
        private static GameObject CreateShells(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, true, source.transform is RectTransform);
            go._activeSelf = source._activeSelf;
            go._placeholder = source._placeholder;
            go._placeholderDepth = source._placeholderDepth;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source._components)
            {
                if (component is Transform || component._destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                if (child._destroyed)
                {
                    continue;
                }
                GameObject childCopy = CreateShells(child.gameObject, map);
                childCopy.transform._parent = go.transform;
                go.transform._children.Add(childCopy.transform);
            }
            return go;
        }

        internal static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        /// <summary>The fields the engine serializes: public or [SerializeField], not static, readonly, const or [NonSerialized], of a serializable type.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            lock (SerializedFieldCache)
            {
                if (SerializedFieldCache.TryGetValue(type, out List<FieldInfo> cached))
                {
                    return cached;
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                Stack<Type> chain = new Stack<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    chain.Push(t);
                }
                foreach (Type t in chain)
                {
                    foreach (FieldInfo field in t.GetFields(FieldFlags))
                    {
                        if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
                        {
                            continue;
                        }
                        if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        {
                            continue;
                        }
                        if (IsSerializable(field.FieldType, true))
                        {
                            fields.Add(field);
                        }
                    }
                }
                SerializedFieldCache[type] = fields;
                return fields;
            }
        }

        internal static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition)
            {
                return false;
            }
            string ns = type.Namespace ?? string.Empty;
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal))
            {
                return false;
            }
            if (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal))
            {
                return type.IsValueType || type.IsSerializable;
            }
            return type.IsSerializable;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value = field.GetValue(source);
                // A UnityEvent is never copied: the clone keeps its own event or gets a new empty
                // one, so persistent listeners set on the original are lost, while Unity's
                // Instantiate copies them.
                if (value is UnityEventBase)
                {
                    if (field.GetValue(target) == null)
                    {
                        field.SetValue(target, CreateInstance(value.GetType()));
                    }
                    continue;
                }
                field.SetValue(target, CloneValue(value, map, depth));
            }
        }

        /// <summary>A serialized value as the clone holds it: engine objects remapped into the clone, arrays, lists and [Serializable] objects copied.</summary>
        private static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the clone, unlike Unity, whose serializer gives a
                // [Serializable] class field a new default instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                    }
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CloneValue(item, map, depth));
                    }
                    return listCopy;
                case UnityEventBase _:
                    return CreateInstance(value.GetType());
            }
            Type type = value.GetType();
            // A struct comes back as a boxed copy whose reference fields, such as a list, still
            // point at the original's, and objects nested past seven levels are shared outright,
            // while Unity's serializer copies both and stops only at its depth limit of ten.
            if (type.IsValueType || depth >= 7)
            {
                return value;
            }
            // The copy keeps the value's runtime type, so a subclass object held in a base-class
            // field stays a subclass, unlike Unity, whose serializer (without
            // [SerializeReference]) stores it as the declared field type.
            object copy = CreateInstance(type);
            CopySerializedFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
