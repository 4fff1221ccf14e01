// Stand-in for the engine's message dispatch: finds a script method by name, public or not, in the
// class or its bases, and calls it, logging what it throws as the engine's console does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool, Type), MethodInfo> cache = new Dictionary<(Type, string, bool, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, object value, bool hasValue)
        {
            Type valueType = value == null ? null : value.GetType();
            var key = (type, name, hasValue, valueType);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
                return found;
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null)
                        none = m;
                    if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(valueType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            if (found == null)
                found = none;
            cache[key] = found;
            return found;
        }

        internal static void Invoke(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, null, false);
            if (m != null && m.GetParameters().Length == 0)
                Call(target, m, null);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }
    }
}
