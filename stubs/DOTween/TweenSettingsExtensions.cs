// Stand-in for DG.Tweening.TweenSettingsExtensions: the chained settings of a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t._autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t._id = objectId;
            }
            return t;
        }

        // -1 loops forever; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t == null ? LoopType.Restart : t._loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t._loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
                t._loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t._ease = ease;
            }
            return t;
        }

        // The engine stand-in's curves hold no keys (they come from the inspector), so the tween keeps its ease.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            // The curve is ignored here, while DOTween eases the tween along the curve's keys.
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t._killed)
            {
                // The delay is set even on a tween that has already started, which DOTween leaves
                // unchanged.
                t._delay = delay;
            }
            return t;
        }

        // true: moves by unscaled time, so it runs while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t._independentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && !t._killed)
            {
                t.onRewind = action;
            }
            return t;
        }

        // Adds the tween at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && !s._killed && t != null && !t._killed && t._parent == null)
            {
                s.Append(t);
            }
            return s;
        }
    }
}
