// Stand-in for DOTween's Tweener (the plug-in is not available here): a tween of one value, played linearly.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        private bool started;

        internal abstract void Startup();

        // ratio 0 = the value when the tween started, 1 = the end value.
        internal abstract void ApplyAt(float ratio);

        internal override void Goto(float position)
        {
            if (isComplete || !isActive)
            {
                return;
            }
            float time = position - delay;
            if (time < 0f)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            if (loops >= 0 && time >= duration * loops)
            {
                bool backAtStart = loopType == LoopType.Yoyo && loops % 2 == 0;
                Apply(backAtStart ? 0f : 1f);
                isComplete = true;
                Fire(onComplete);
                return;
            }
            if (duration <= 0f)
            {
                Apply(1f);
                return;
            }
            int loop = (int)(time / duration);
            // The ratio stays linear whatever ease was set, whereas DOTween passes it through the
            // ease curve before applying the value.
            float ratio = (time - loop * duration) / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - ratio : ratio);
        }

        internal override void CompleteInfinite()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            Apply(1f);
            base.CompleteInfinite();
        }

        private void Apply(float ratio)
        {
            if (!TargetDestroyed)
            {
                ApplyAt(ratio);
            }
        }
    }
}
