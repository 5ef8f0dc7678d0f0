// Stand-in plumbing: finds Unity message methods (often private) by reflection and calls them, logging exceptions.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        // the most derived instance method of that name with paramCount parameters (-1: any count)
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            (Type, string, int) key = (type, name, paramCount);
            MethodInfo found;
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount))
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (_cache)
            {
                _cache[key] = found;
            }
            return found;
        }

        // calls a parameterless message; an exception is logged and the caller goes on
        internal static object Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Invoke(m, target, null);
        }

        internal static object Call(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1);
            if (m == null)
            {
                return null;
            }
            return Invoke(m, target, new object[] { arg });
        }

        internal static object Invoke(MethodInfo m, Object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target);
            }
            return null;
        }

        // SendMessage: every script on the object with a fitting method gets the call
        internal static bool Send(GameObject go, string name, object value)
        {
            bool taken = false;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour) || c._destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(c.GetType(), name, 1);
                if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(m, c, new object[] { value });
                    taken = true;
                    continue;
                }
                m = FindMethod(c.GetType(), name, 0);
                if (m != null)
                {
                    Invoke(m, c, null);
                    taken = true;
                }
            }
            return taken;
        }
    }
}
