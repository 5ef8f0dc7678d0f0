// Stand-in for DOTween Pro's animation components (DG.Tweening.ABSAnimationComponent, DOTweenAnimation). Their
// tween is built from inspector settings, which no asset supplies here, so it is the tween the code gives them.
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
