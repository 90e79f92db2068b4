// Stand-in for DOTween's Sequence (the plug-in is not available here): tweens and callbacks placed on one time-line.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastInsertTime;
        private bool locked;

        internal Sequence()
        {
        }

        // A sequence that has started or ended takes no more tweens (they then play on their own).
        internal bool CanAddMore
        {
            get { return !locked && isActive && !isComplete; }
        }

        internal bool CanAdd(Tween tween)
        {
            return CanAddMore && tween != null && tween != this && tween.isActive && tween.sequenceParent == null;
        }

        internal void Insert(float time, Tween tween, bool moveInsertPoint)
        {
            tween.sequenceParent = this;
            DOTween.Unregister(tween);
            entries.Add(new Entry { time = time, tween = tween });
            if (moveInsertPoint)
            {
                lastInsertTime = time;
            }
            float end = time + tween.FullLength;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void InsertCallback(float time, TweenCallback callback)
        {
            entries.Add(new Entry { time = time, callback = callback });
        }

        internal float LastInsertTime
        {
            get { return lastInsertTime; }
        }

        internal override void Goto(float position)
        {
            if (isComplete || !isActive)
            {
                return;
            }
            locked = true;
            float time = position - delay;
            if (time < 0f)
            {
                return;
            }
            for (int i = 0; i < entries.Count; i++)
            {
                Entry entry = entries[i];
                if (time < entry.time)
                {
                    continue;
                }
                if (entry.tween != null)
                {
                    if (!entry.tween.isActive || entry.tween.TargetDestroyed)
                    {
                        continue;
                    }
                    entry.tween.Goto(time - entry.time);
                }
                else if (!entry.fired)
                {
                    entry.fired = true;
                    Fire(entry.callback);
                }
                if (!isActive)
                {
                    return;
                }
            }
            // Loops set on the sequence are not played: it runs its time-line once and completes,
            // whereas a DOTween sequence repeats the whole time-line for each loop.
            if (time >= duration)
            {
                isComplete = true;
                Fire(onComplete);
            }
        }
    }
}
