// Stand-in for UnityEngine.Events.UnityEventBase / UnityEvent / UnityEvent<T0..T3>: runtime listeners only
// (persistent calls come from the inspector, which the stand-in has none of).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so a cloned object starts with none (as in Unity).
        [NonSerialized]
        private List<Delegate> _calls;

        internal void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (_calls == null)
            {
                _calls = new List<Delegate>();
            }
            _calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            if (_calls != null)
            {
                _calls.RemoveAll(c => c.Equals(call));
            }
        }

        // A copy, so listeners may add or remove listeners while the event runs.
        internal Delegate[] Calls()
        {
            return _calls == null ? Array.Empty<Delegate>() : _calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            if (_calls != null)
            {
                _calls.Clear();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }

    /// <summary>
    /// Unity's UnityEvent&lt;T0&gt; also has RemoveListener. Here a typed listener can only be
    /// dropped through RemoveAllListeners.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }

    /// <summary>
    /// Unlike Unity, this class has no AddListener or RemoveListener, and neither do the three- and
    /// four-argument events below.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction<T0, T1>)call)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
            }
        }
    }
}
