// Stand-in for DOTween Pro's animation components (DG.Tweening.ABSAnimationComponent, DOTweenAnimation). A
// DOTweenAnimation builds and plays its tween when it wakes, from its duration and settings; what it animates is set
// in the inspector, which no asset supplies here, so its tween runs its duration on a value of its own.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public Tween tween;

        public abstract void DORestart(bool fromHere = false);

        public abstract void DOPlayBackwards();
    }

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public float duration = 1f;

        private float _value;

        private void Awake()
        {
            tween = DOTween.To(() => _value, x => _value = x, 1f, duration);
            tween._target = gameObject;
        }

        public override void DORestart(bool fromHere = false)
        {
            if (tween == null)
            {
                return;
            }
            tween.Restart();
        }

        public override void DOPlayBackwards()
        {
            if (tween == null)
            {
                return;
            }
            tween.PlayBackwards();
        }
    }
}
