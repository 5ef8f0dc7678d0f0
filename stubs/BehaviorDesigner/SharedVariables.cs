// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): named values a tree's tasks share.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Empty in this stub, unlike Behavior Designer, whose shared variables also carry a name.
    /// </summary>
    public abstract class SharedVariable
    {
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value)
        {
            return new SharedFloat { mValue = value };
        }
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }
}
