// Stand-in for UnityEngine.GameObject: a named object holding components, with active flags, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        // made by a placeholder prefab: a component the code asks of it is supplied blank, as the real prefab holds it
        internal bool _placeholder;
        internal bool _dontDestroy;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // asset: a loaded prefab or placeholder, outside the scene until instantiated
        internal GameObject(string name, bool asset)
        {
            _name = name ?? "";
            _isAsset = asset;
            // every object gets a RectTransform: the stand-in does not tell UI objects from 3D ones
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!asset)
            {
                Engine.AddRoot(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !IsAssetTree && ActiveChain; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is stored here, and null becomes Untagged. Unity instead raises an error
            // when the tag is not defined in the project's tag list.
            set { _tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// There is no range check here. Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        // active flags of this object and all its parents
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsAssetTree
        {
            get { return _transform.root._gameObject._isAsset; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            _activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            List<Component> added = new List<Component>();
            foreach (Type req in Engine.RequiredComponents(componentType))
            {
                if (GetComponent(req) == null && !req.IsAbstract)
                {
                    added.Add(AddComponentRaw(req));
                }
            }
            Component c = AddComponentRaw(componentType);
            added.Add(c);
            // only the new components come alive (Awake, OnEnable) when the object is active
            foreach (Component a in added)
            {
                if (a is Behaviour)
                {
                    Engine.RefreshBehaviour((Behaviour)a);
                }
            }
            return c;
        }

        // adds without any life cycle call
        internal Component AddComponentRaw(Type componentType)
        {
            Component c = Component.Create(componentType, this);
            _components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return Existing(type) ?? (_placeholder ? Placeholders.Supply(this, type) : null);
        }

        // the live component of that type, never a supplied one
        internal Component Existing(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    results.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            // a placeholder with none in its tree supplies it on itself, as for GetComponent
            return all.Length > 0 ? all[0] : _placeholder ? (T)(object)Placeholders.Supply(this, typeof(T)) : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            if (!includeInactive && !ActiveChain)
            {
                return;
            }
            CollectInChildren(_transform, includeInactive, results);
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> results)
        {
            foreach (Component c in t._gameObject._components)
            {
                if (c is T && !c._destroyed)
                {
                    results.Add((T)(object)c);
                }
            }
            foreach (Transform child in t._children.ToArray())
            {
                if (includeInactive || child._gameObject._activeSelf)
                {
                    CollectInChildren(child, includeInactive, results);
                }
            }
        }

        /// <summary>
        /// Inactive objects on the way up are searched too. Unity's parameterless form returns only
        /// components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            // existing components only: a placeholder on the way up supplies none
            for (Transform t = _transform; t != null; t = t._parent)
            {
                Component c = t._gameObject.Existing(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The message reaches scripts even on an inactive object. Unity sends no messages to
            // inactive objects.
            bool taken = Messages.Send(this, methodName, value);
            if (!taken && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        // Finds an active object by name, or by path "A/B/C" from a root.
        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }
    }
}
