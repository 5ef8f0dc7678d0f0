// Stand-in for DG.Tweening.Core.TweenerCore: a tweener that moves a value got and set through delegates.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        // (start value, eased position 0..1) -> value to set
        private readonly Func<T1, float, T1> _evaluate;
        private T1 _startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, Func<T1, float, T1> evaluate, float duration)
        {
            _getter = getter;
            _setter = setter;
            _evaluate = evaluate;
            _duration = duration;
        }

        // The start value is read when the tween first starts (after its delay), as DOTween does.
        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void ApplyAt(float position, int loop, bool forward)
        {
            _setter(_evaluate(_startValue, Eased(LoopRatio(position, loop))));
        }
    }
}
