/*
 * Wraps a two-argument callback that is either set directly through InitWithAction or found by
 * naming a public method on a serialized MonoBehaviour. In the second case, the method is looked
 * up by reflection on the first Execute and the delegate is cached. ActionAttribute holds the
 * expected return and parameter types, and TapBarAction fixes the arguments to an int and a
 * Button.
 */
using System;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ActionUtil<T1, T2>
{
    public MonoBehaviour target;
    public string method;
    public int index;

    private Action<T1, T2> _action;

    public string[] candidates = new string[0];

    public void Execute(T1 t1, T2 t2)
    {
        // The delegate is built only once, so changing target or method after the first successful
        // Execute has no effect. With no target and no injected action, Execute does nothing.
        if (_action == null && target != null) {
            _action = Delegate.CreateDelegate(typeof(Action<T1, T2>), target, target.GetType().GetMethod(method)) as Action<T1, T2>;
        }

        if (_action != null) {
            _action(t1, t2);
        }
    }

    /// <summary>
    /// An injected action takes the place of the reflection lookup, and target and method are then
    /// ignored.
    /// </summary>
    public void InitWithAction(Action<T1, T2> action)
    {
        _action = action;
    }
}

public class ActionAttribute : PropertyAttribute
{
    public Type returnType;
    public Type[] paramTypes;
    public Delegate method;

    public ActionAttribute(Type returnType = null, params Type[] paramTypes)
    {
        // A null return type is stored as void and a null parameter array as empty, so readers
        // never see null here.
        this.returnType = (returnType != null) ? returnType : typeof(void);
        this.paramTypes = (paramTypes != null) ? paramTypes : new Type[0];
    }
}

[Serializable]
public class TapBarAction : ActionUtil<int, Button>
{
}
