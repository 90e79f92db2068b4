// Stand-in for DOTween's TweenerCore (the plug-in is not available here): reads the start value, then sets the interpolated one.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly Func<T1> getter;
        private readonly Action<T1> setter;
        private readonly Func<T1, float, T1> interpolate;
        private T1 startValue;

        internal TweenerCore(object target, float duration, Func<T1> getter, Action<T1> setter, Func<T1, float, T1> interpolate)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.interpolate = interpolate;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void ApplyAt(float ratio)
        {
            setter(interpolate(startValue, ratio));
        }
    }
}
