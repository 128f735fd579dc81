// Stand-in for the Unity engine: the message methods (Awake, Update, ...) found by name, private ones too.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            lock (Cache)
            {
                if (Cache.TryGetValue(key, out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(Flags))
                    {
                        if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == parameterCount)
                        {
                            found = method;
                            break;
                        }
                    }
                }
                Cache[key] = found;
                return found;
            }
        }

        internal static bool Has(Object target, string name)
        {
            return Find(target.GetType(), name, 0) != null;
        }

        /// <summary>Calls the message if the script has it; an exception is logged, as the engine does.</summary>
        internal static object Send(Object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
