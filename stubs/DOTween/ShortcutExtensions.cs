// Stand-in for DG.Tweening.ShortcutExtensions: tweens of a Transform's position, scale and rotation.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return VectorTween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return VectorTween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleZ(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, () => target.localScale, v => target.localScale = v, 2, endValue, duration, false);
        }

        // Turns the local rotation from its start angles to endValue (Euler angles).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(
                () => target.localRotation,
                q => target.localRotation = q,
                (s, r) =>
                {
                    Vector3 from = s.eulerAngles;
                    Vector3 change = endValue - from;
                    // Any mode but Fast only skips the shortening, so endValue is always an
                    // absolute target here; DOTween's WorldAxisAdd and LocalAxisAdd instead add
                    // endValue to the current rotation.
                    if (mode == RotateMode.Fast)
                    {
                        change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                    }
                    return Quaternion.Euler(from + change * r);
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        // Moves the position along straight lines through the waypoints at an even speed; onWaypointChange
        // gets the index of each waypoint reached, the start being waypoint 0.
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are never used, so a CatmullRom path
            // also runs in straight lines here, whereas DOTween curves it through the waypoints.
            TweenerCore<Vector3, Vector3[], PathOptions> tween = null;
            Vector3[] points = null;
            float[] distances = null;
            int lastWaypoint = 0;
            tween = new TweenerCore<Vector3, Vector3[], PathOptions>(
                () => target.position,
                v => target.position = v,
                (s, r) =>
                {
                    if (points == null)
                    {
                        points = new Vector3[path.Length + 1];
                        distances = new float[path.Length + 1];
                        points[0] = s;
                        for (int i = 0; i < path.Length; i++)
                        {
                            points[i + 1] = path[i];
                            distances[i + 1] = distances[i] + Length(path[i] - points[i]);
                        }
                    }
                    float total = distances[distances.Length - 1];
                    float at = total * Math.Max(0f, Math.Min(1f, r));
                    int waypoint = 0;
                    while (waypoint + 1 < points.Length && distances[waypoint + 1] <= at)
                    {
                        waypoint++;
                    }
                    Vector3 position = points[waypoint];
                    if (waypoint + 1 < points.Length)
                    {
                        float segment = distances[waypoint + 1] - distances[waypoint];
                        position = position + (points[waypoint + 1] - points[waypoint]) * ((at - distances[waypoint]) / segment);
                    }
                    int passed = lastWaypoint;
                    lastWaypoint = waypoint;
                    for (int i = passed + 1; i <= waypoint; i++)
                    {
                        tween.FireWaypoint(i);
                    }
                    return position;
                },
                duration);
            tween._target = target;
            tween._ease = Ease.Linear;
            return DOTween.Register(tween);
        }

        // Shakes the local rotation by punch and back to the start: vibrato swings, each smaller; elasticity
        // (0..1) is how far a swing goes past the start.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>(
                () => target.localEulerAngles,
                v => target.localRotation = Quaternion.Euler(v),
                (s, r) =>
                {
                    float swing = (float)Math.Sin(r * Math.PI * vibrato) * (1f - r);
                    if (swing < 0f)
                    {
                        swing *= elasticity;
                    }
                    return s + punch * swing;
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        // Kills the tweens made on this target; answers how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillByTarget(target, complete);
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> VectorTween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>(
                getter,
                setter,
                (s, r) =>
                {
                    Vector3 v = s + (endValue - s) * r;
                    return snapping ? new Vector3(Round(v.x), Round(v.y), Round(v.z)) : v;
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        // Tweens one axis (0 x, 1 y, 2 z) and leaves the others as they are at each step.
        private static TweenerCore<Vector3, Vector3, VectorOptions> AxisTween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, int axis, float endValue, float duration, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>(
                getter,
                setter,
                (s, r) =>
                {
                    Vector3 v = getter();
                    float from = axis == 0 ? s.x : (axis == 1 ? s.y : s.z);
                    float value = from + (endValue - from) * r;
                    if (snapping)
                    {
                        value = Round(value);
                    }
                    if (axis == 0)
                    {
                        v.x = value;
                    }
                    else if (axis == 1)
                    {
                        v.y = value;
                    }
                    else
                    {
                        v.z = value;
                    }
                    return v;
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }

        private static float Length(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        private static float Round(float value)
        {
            return (float)Math.Round(value);
        }
    }
}
