// Stand-in for DOTween's UI module (the plug-in is not available here): tweens on RectTransform, Image, Text and CanvasGroup.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// The snapping flag is ignored here and in DOAnchorPosX, DOAnchorPosY and DOSizeDelta, so
        /// values stay fractional; in DOTween, true rounds them to whole numbers.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration,
                () => target.anchoredPosition, v => target.anchoredPosition = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration,
                () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y),
                (s, r) => new Vector2(TweenMath.Lerp(s.x, endValue, r), s.y));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration,
                () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y),
                (s, r) => new Vector2(s.x, TweenMath.Lerp(s.y, endValue, r)));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration,
                () => target.sizeDelta, v => target.sizeDelta = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration,
                () => target.color, v => target.color = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration,
                () => target.color, v => target.color = WithAlpha(target.color, v.a), (s, r) => WithAlpha(s, TweenMath.Lerp(s.a, endValue, r)));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration,
                () => target.color, v => target.color = WithAlpha(target.color, v.a), (s, r) => WithAlpha(s, TweenMath.Lerp(s.a, endValue, r)));
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, duration,
                () => target.alpha, v => target.alpha = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        private static Color WithAlpha(Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
    }
}
