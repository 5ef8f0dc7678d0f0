// Stand-in for DOTween's hidden driver (DG.Tweening.Core.DOTweenComponent): advances the live tweens each frame.
using UnityEngine;

namespace DG.Tweening.Core
{
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }
}
