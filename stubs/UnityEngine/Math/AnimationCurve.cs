// Stand-in for UnityEngine.AnimationCurve: the code only holds curves in serialized fields.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
