// Stand-in for DG.Tweening.TweenExtensions: controls of a live tween (a null or killed tween is ignored,
// as in DOTween).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t._parent == null)
            {
                t.DoKill(complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t._killed && t._parent == null)
            {
                t._playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t._killed && t._parent == null)
            {
                t._playing = true;
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t != null && !t._killed && t._parent == null)
            {
                t._backwards = false;
                t._playing = true;
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t != null && !t._killed && t._parent == null)
            {
                t._backwards = true;
                t._playing = true;
            }
        }

        // Back to the start and playing forward again.
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || t._killed || t._parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t._delay = changeDelayTo;
            }
            t.Rewind(includeDelay);
            t._backwards = false;
            t._playing = true;
        }
    }
}
