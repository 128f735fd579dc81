// Stand-in for the Unity engine: blank prefabs standing for the prefabs that are not written (see DESIGN, Assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A placeholder (a prefab from Resources, its instances and their children) holds what a scene file would:
    /// GetComponent&lt;T&gt;() adds T when it is missing, and a component added to it gets its null serialized
    /// component fields filled with the script's component that a parent object holds, else with new placeholder
    /// children carrying that component.
    /// </summary>
    internal static class Placeholders
    {
        private const int MaxDepth = 3;

        private static readonly Dictionary<Type, Type> ConcreteCache = new Dictionary<Type, Type>();

        internal static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name, false, true);
            prefab._placeholder = true;
            return prefab;
        }

        /// <summary>The component a placeholder would hold when asked for a missing one, or null for an ordinary object.</summary>
        internal static Component AddMissing(GameObject go, Type type)
        {
            if (!go._placeholder || go._destroyed)
            {
                return null;
            }
            Type concrete = Concrete(type);
            return concrete == null ? null : go.AddComponent(concrete);
        }

        /// <summary>The type itself, or for an abstract type or interface the one concrete component class in the loaded assemblies.</summary>
        internal static Type Concrete(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
            {
                return null;
            }
            if (!type.IsAbstract && !type.IsInterface)
            {
                return type;
            }
            lock (ConcreteCache)
            {
                if (ConcreteCache.TryGetValue(type, out Type cached))
                {
                    return cached;
                }
                List<Type> found = new List<Type>();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type candidate in LoadableTypes(assembly))
                    {
                        if (!candidate.IsAbstract && !candidate.IsInterface && !candidate.ContainsGenericParameters
                            && typeof(Component).IsAssignableFrom(candidate) && type.IsAssignableFrom(candidate))
                        {
                            found.Add(candidate);
                        }
                    }
                }
                Type concrete = found.Count == 1 ? found[0] : null;
                ConcreteCache[type] = concrete;
                return concrete;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        /// <summary>
        /// Gives a component just added to a placeholder what deserialization would: null component fields of a script's type
        /// get a parent's component of that type, else (and GameObject fields) a placeholder child (down to MaxDepth),
        /// null strings, arrays, lists and [Serializable] objects an empty value.
        /// </summary>
        internal static void Fill(Component component)
        {
            GameObject go = component.gameObject;
            if (!go._placeholder)
            {
                return;
            }
            foreach (FieldInfo field in ObjectCloner.SerializedFields(component.GetType()))
            {
                object value = field.GetValue(component);
                if (value is Object engineObject ? !engineObject._destroyed : value != null)
                {
                    continue;
                }
                object filled = Empty(go, field);
                if (filled != null)
                {
                    field.SetValue(component, filled);
                }
            }
        }

        private static object Empty(GameObject go, FieldInfo field)
        {
            Type type = field.FieldType;
            if (type == typeof(GameObject))
            {
                return go._placeholderDepth < MaxDepth ? CreateChild(go, field.Name) : null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A script's component that a parent object holds is the one referenced, as in a prefab
                // (engine components, which most objects hold, stay the object's own).
                for (Transform parent = go.transform._parent; parent is not null && type.Assembly != typeof(Component).Assembly; parent = parent._parent)
                {
                    Component held = parent.gameObject.FindComponent(type);
                    if (held != null)
                    {
                        return held;
                    }
                }
                Type concrete = Concrete(type);
                if (concrete == null || go._placeholderDepth >= MaxDepth)
                {
                    return null;
                }
                GameObject child = CreateChild(go, field.Name);
                return typeof(Transform).IsAssignableFrom(concrete) ? child.transform : child.AddComponent(concrete);
            }
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (typeof(IList).IsAssignableFrom(type) || type.IsClass && !typeof(Object).IsAssignableFrom(type))
            {
                return ObjectCloner.CreateInstance(type);
            }
            return null;
        }

        private static GameObject CreateChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, parent._inScene, true);
            child._placeholder = true;
            child._placeholderDepth = parent._placeholderDepth + 1;
            child.transform._parent = parent.transform;
            parent.transform._children.Add(child.transform);
            if (child.Live)
            {
                EngineHost.Activate(child);
            }
            return child;
        }
    }
}
