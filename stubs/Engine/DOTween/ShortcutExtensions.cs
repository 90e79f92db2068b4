// Stand-in for DOTween's ShortcutExtensions (the plug-in is not available here): tweens on a Transform, and the by-target controls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.SetPlaying(target, false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.SetPlaying(target, true);
        }

        /// <summary>
        /// The snapping flag is ignored here and in DOLocalMoveY; in DOTween, true rounds the
        /// values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.position, v => target.position = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.localPosition,
                v => { Vector3 current = target.localPosition; target.localPosition = new Vector3(current.x, v.y, current.z); },
                (s, r) => new Vector3(s.x, TweenMath.Lerp(s.y, endValue, r), s.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.localScale, v => target.localScale = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.localScale,
                v => { Vector3 current = target.localScale; target.localScale = new Vector3(v.x, current.y, current.z); },
                (s, r) => new Vector3(TweenMath.Lerp(s.x, endValue, r), s.y, s.z));
        }

        /// <summary>
        /// The mode is ignored here and in DOLocalRotate, so the end is just the rotation of the
        /// given angles; DOTween with FastBeyond360 turns the full amount, spinning past 360
        /// degrees.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion end = Quaternion.Euler(endValue);
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration,
                () => target.rotation, v => target.rotation = v, (s, r) => TweenMath.Lerp(s, end, r));
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion end = Quaternion.Euler(endValue);
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration,
                () => target.localRotation, v => target.localRotation = v, (s, r) => TweenMath.Lerp(s, end, r));
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion, Quaternion, NoOptions>(target, duration,
                () => target.rotation, v => target.rotation = v, (s, r) => TweenMath.Lerp(s, endValue, r));
        }

        /// <summary>
        /// The elasticity is ignored here; in DOTween it sets how far the punch swings back past
        /// the start value.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.localScale, v => target.localScale = v, (s, r) => TweenMath.Punch(s, punch, r, vibrato));
        }

        // The rotation is held and given back at the end (nothing is drawn here).
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration,
                () => target.localRotation, v => target.localRotation = v, (s, r) => s);
        }
    }
}
