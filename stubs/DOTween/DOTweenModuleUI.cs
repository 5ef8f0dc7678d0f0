// Stand-in for DG.Tweening.DOTweenModuleUI: tweens of UI colours, alphas and anchored positions.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            TweenerCore<float, float, FloatOptions> tween = new TweenerCore<float, float, FloatOptions>(
                () => target.alpha, a => target.alpha = a, (s, r) => s + (endValue - s) * r, duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return FadeTween(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return FadeTween(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return ColorTween(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Text target, Color endValue, float duration)
        {
            return ColorTween(target, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector2, Vector2, VectorOptions> tween = new TweenerCore<Vector2, Vector2, VectorOptions>(
                () => target.anchoredPosition,
                v => target.anchoredPosition = v,
                (s, r) =>
                {
                    Vector2 v = s + (endValue - s) * r;
                    return snapping ? new Vector2((float)System.Math.Round(v.x), (float)System.Math.Round(v.y)) : v;
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        private static TweenerCore<Color, Color, ColorOptions> ColorTween(Graphic target, Color endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> tween = new TweenerCore<Color, Color, ColorOptions>(
                () => target.color,
                c => target.color = c,
                (s, r) => new Color(s.r + (endValue.r - s.r) * r, s.g + (endValue.g - s.g) * r, s.b + (endValue.b - s.b) * r, s.a + (endValue.a - s.a) * r),
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }

        // Only the alpha moves; the colour stays whatever it is at each step.
        private static TweenerCore<Color, Color, ColorOptions> FadeTween(Graphic target, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> tween = new TweenerCore<Color, Color, ColorOptions>(
                () => target.color,
                c => target.color = c,
                (s, r) =>
                {
                    Color c = target.color;
                    c.a = s.a + (endValue - s.a) * r;
                    return c;
                },
                duration);
            tween._target = target;
            return DOTween.Register(tween);
        }
    }
}
