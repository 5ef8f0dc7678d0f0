// Stand-in plumbing for assets that have no file: blank placeholder prefabs and objects, one per path.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private const int MaxFillDepth = 1;

        internal static void Clear()
        {
            _prefabs.Clear();
            _assets.Clear();
        }

        // prefix tells the asset stores apart ("" for Resources, "bundle:NAME/" for an asset bundle)
        internal static Object Load(string prefix, string path, Type type)
        {
            string last = Resources.LastPart(path);
            // Unlike Unity, where a path with no asset loads as null, an Object or GameObject
            // request here always gives a GameObject, made once per prefix and path and shared by
            // later loads.
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return Prefab(prefix, path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // Unity gives the prefab's component or null, but here a missing one is added to
                // the shared prefab: the game class named after the path's last part, else the
                // asked type itself; only an abstract or interface type with no such class still
                // gives null.
                GameObject go = Prefab(prefix, path);
                Component existing = go.Existing(type);
                if (existing != null)
                {
                    return existing;
                }
                Type concrete = FindType(last, type) ?? (type.IsAbstract || type.IsInterface ? null : type);
                if (concrete == null)
                {
                    return null;
                }
                Component c = go.AddComponentRaw(concrete);
                FillFields(go, c);
                return c;
            }
            if (!typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            string key = prefix + path + "|" + type.FullName;
            Object asset;
            if (_assets.TryGetValue(key, out asset))
            {
                return asset;
            }
            Type t = FindType(last, type) ?? (type.IsAbstract ? null : type);
            if (t == null)
            {
                return null;
            }
            // Unity gives null for a path with no asset, but here a blank object named after the
            // path's last part is made and cached per prefix, path and type.
            asset = Blank(t);
            asset._name = last;
            _assets[key] = asset;
            return asset;
        }

        private static GameObject Prefab(string prefix, string path)
        {
            GameObject go;
            if (!_prefabs.TryGetValue(prefix + path, out go))
            {
                go = new GameObject(Resources.LastPart(path), true);
                _prefabs[prefix + path] = go;
                go._placeholder = true;
                // a prefab carries the game's script of its name, as the game's prefabs do
                Type script = FindType(go.name, typeof(MonoBehaviour));
                if (script != null)
                {
                    FillFields(go, go.AddComponentRaw(script));
                }
            }
            return go;
        }

        // a component asked of a placeholder object that lacks it: supplied blank (null for abstract types)
        internal static Component Supply(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || typeof(Transform).IsAssignableFrom(type) || type.ContainsGenericParameters)
            {
                return null;
            }
            Component c = go.IsAssetTree ? go.AddComponentRaw(type) : go.AddComponent(type);
            if (c != null && type.Assembly != typeof(Component).Assembly)
            {
                FillFields(go, c);
            }
            return c;
        }

        // a blank object of an asset type, made without its constructor's arguments when it has none without
        internal static Object Blank(Type t)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                return ScriptableObject.CreateInstance(t);
            }
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return (Object)Activator.CreateInstance(t, true);
            }
            Object o = (Object)RuntimeHelpers.GetUninitializedObject(t);
            o._instanceId = Object.NextId();
            o._name = "";
            return o;
        }

        // serialized fields holding engine objects get blank children named after the field; a game
        // component made for a field gets its own fields filled too, as a prefab holds them (two levels deep)
        private static void FillFields(GameObject go, Component c, int depth = 0)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!Cloner.IsSerialized(f))
                    {
                        continue;
                    }
                    if (ft.IsArray || ft == typeof(string) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        // serialized arrays, lists and strings are never null in a loaded asset: they stay empty
                        if (f.GetValue(c) == null)
                        {
                            f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : ft == typeof(string) ? (object)"" : Activator.CreateInstance(ft));
                        }
                        continue;
                    }
                    if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)))
                    {
                        continue;
                    }
                    if (f.GetValue(c) as Object != null)
                    {
                        continue;
                    }
                    // a field of the component's own class points at the component itself
                    if (ft != typeof(GameObject) && ft.IsInstanceOfType(c) && !typeof(Transform).IsAssignableFrom(ft))
                    {
                        f.SetValue(c, c);
                        continue;
                    }
                    if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && (ft.IsAbstract || ft.IsInterface))
                    {
                        continue;
                    }
                    GameObject child = go._transform.NewChild(f.Name);
                    object value;
                    if (ft == typeof(GameObject))
                    {
                        value = child;
                    }
                    else if (typeof(Transform).IsAssignableFrom(ft))
                    {
                        value = child._transform;
                    }
                    else
                    {
                        foreach (Type req in Engine.RequiredComponents(ft))
                        {
                            if (child.GetComponent(req) == null && !req.IsAbstract)
                            {
                                child.AddComponentRaw(req);
                            }
                        }
                        value = child.GetComponent(ft) ?? child.AddComponentRaw(ft);
                        if (depth < MaxFillDepth && ft.Assembly != typeof(Component).Assembly)
                        {
                            FillFields(child, (Component)value, depth + 1);
                        }
                    }
                    child._placeholder = true;
                    f.SetValue(c, value);
                }
            }
        }

        internal static List<Object> LoadedUnder(string prefix, string folder, Type type)
        {
            List<Object> list = new List<Object>();
            foreach (KeyValuePair<string, GameObject> kv in _prefabs)
            {
                if (!Under(kv.Key, prefix, folder))
                {
                    continue;
                }
                if (type.IsInstanceOfType(kv.Value))
                {
                    list.Add(kv.Value);
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = kv.Value.GetComponent(type);
                    if (c != null)
                    {
                        list.Add(c);
                    }
                }
            }
            foreach (KeyValuePair<string, Object> kv in _assets)
            {
                if (Under(kv.Key.Substring(0, kv.Key.LastIndexOf('|')), prefix, folder) && type.IsInstanceOfType(kv.Value) && !list.Contains(kv.Value))
                {
                    list.Add(kv.Value);
                }
            }
            return list;
        }

        private static bool Under(string key, string prefix, string folder)
        {
            if (!key.StartsWith(prefix, StringComparison.Ordinal))
            {
                return false;
            }
            key = key.Substring(prefix.Length);
            return folder.Length == 0 || key.StartsWith(folder + "/", StringComparison.Ordinal);
        }

        // the class with that simple name deriving from baseType, searched in the loaded assemblies
        internal static Type FindType(string name, Type baseType)
        {
            string key = name + "|" + baseType.FullName;
            Type found;
            lock (_types)
            {
                if (_types.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    // the exact name first; a prefab named in other letter case ("Weaponpartinfopage") carries its class too
                    if (t != null && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && baseType.IsAssignableFrom(t))
                    {
                        if (t.Name == name)
                        {
                            found = t;
                            break;
                        }
                        found = found ?? t;
                    }
                }
                if (found != null && found.Name == name)
                {
                    break;
                }
            }
            if (found != null)
            {
                lock (_types)
                {
                    _types[key] = found;
                }
            }
            return found;
        }
    }
}
