// Stand-in for DOTween's TweenSettingsExtensions (the plug-in is not available here): chained settings and sequence building.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Takes effect even after the tween has started, whereas DOTween ignores SetLoops
            // then; a count of 0 plays once.
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s.CanAdd(t))
            {
                s.Insert(s.duration, t, true);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s.CanAdd(t))
            {
                s.Insert(s.LastInsertTime, t, false);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s.CanAddMore)
            {
                s.duration += interval;
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s.CanAddMore)
            {
                s.InsertCallback(s.duration, callback);
            }
            return s;
        }
    }
}
