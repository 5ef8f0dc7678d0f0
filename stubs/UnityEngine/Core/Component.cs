// Stand-in for UnityEngine.Component and Behaviour: parts attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic]
        private static GameObject _constructingFor;

        internal GameObject _gameObject;

        public Component()
        {
            _gameObject = _constructingFor;
        }

        // creates a component for a GameObject; the owner is set before the constructor body runs
        internal static Component Create(Type type, GameObject owner)
        {
            GameObject saved = _constructingFor;
            _constructingFor = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c._gameObject = owner;
                return c;
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                _constructingFor = saved;
            }
        }

        internal override bool IsDead
        {
            get { return _destroyed || (_gameObject != null && _gameObject._destroyed); }
        }

        internal override string GetName()
        {
            return _gameObject != null ? _gameObject.name : _name;
        }

        internal override void SetName(string value)
        {
            if (_gameObject != null)
            {
                _gameObject.name = value;
            }
            else
            {
                _name = value ?? "";
            }
        }

        // text shown by the player's `show` command (a UI Text answers its text)
        internal virtual string ShowText
        {
            get { return null; }
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject != null ? _gameObject._transform : null; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        // life cycle state
        internal bool _awakened;
        internal bool _onEnableCalled;
        internal bool _started;
        internal bool _inAwake;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_gameObject != null)
                {
                    Engine.RefreshBehaviour(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy && !IsDead; }
        }
    }
}
