// Stand-in for the DOTween class (DG.Tweening): creates tweens, keeps the live ones and moves them each frame
// through a hidden driver object.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _active = new List<Tween>();
        private static DOTweenComponent _driver;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float, float, FloatOptions>(getter, setter, (s, r) => s + (endValue - s) * r, duration));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, (s, r) => s + (endValue - s) * r, duration));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, (s, r) => s + (endValue - s) * r, duration));
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        // Kills the live tweens whose target or id is targetOrId; answers how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in _active.ToArray())
            {
                if (!t._killed && (Equals(t._target, targetOrId) || Equals(t._id, targetOrId)))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        // The live tweens with that id, or null when there are none.
        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> found = null;
            foreach (Tween t in _active)
            {
                if (!t._killed && Equals(t._id, id) && (!playingOnly || t._playing))
                {
                    if (found == null)
                    {
                        found = new List<Tween>();
                    }
                    found.Add(t);
                }
            }
            return found;
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in _active.ToArray())
            {
                if (!t._killed && Equals(t._target, target))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            if (_driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _driver = go.AddComponent<DOTweenComponent>();
            }
            _active.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            _active.Remove(tween);
        }

        // One frame: each playing tween moves by the frame's time, unscaled for SetUpdate(true) ones.
        internal static void Update()
        {
            foreach (Tween t in _active.ToArray())
            {
                if (t._killed)
                {
                    continue;
                }
                // a tween whose target object was destroyed is killed, as DOTween's safe mode does
                if (t._target is UnityEngine.Object targetObject && targetObject == null)
                {
                    t.DoKill(false);
                    continue;
                }
                try
                {
                    // Only Unity's own time scaling applies here; DOTween also multiplies each
                    // step by its global DOTween.timeScale, which this stub does not have.
                    t.Step(t._independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error > " + e);
                    t.DoKill(false);
                }
            }
        }
    }
}
