// Stand-in for DOTween's DOTween class (the plug-in is not available here): keeps the playing tweens and moves them every frame,
// killing one whose target is gone or fails.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static Ease defaultEaseType = Ease.Linear;

        private static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Register(Tween tween)
        {
            // Subscribing again each time keeps exactly one handler, even after the host dropped its handlers.
            Host.Frame -= Update;
            Host.Frame += Update;
            tweens.Add(tween);
        }

        internal static void Unregister(Tween tween)
        {
            tweens.Remove(tween);
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            Tween[] playing = tweens.ToArray();
            for (int i = 0; i < playing.Length; i++)
            {
                Tween tween = playing[i];
                if (!tween.isActive || tween.sequenceParent != null)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    tween.Kill();
                    continue;
                }
                // Safe mode: a tween whose getter or setter fails (its target gone) is killed, and the others move on.
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("DOTween: a tween's target failed and the tween was killed: " + e.Message);
                    tween.Kill();
                    continue;
                }
                if (tween.isComplete)
                {
                    tween.Kill();
                }
            }
            tweens.RemoveAll(t => !t.isActive || t.sequenceParent != null);
        }

        // The shortcuts by target (DOKill, DOPause, DOPlay) reach the tweens that are not nested in a sequence.
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in Matching(target))
            {
                if (complete)
                {
                    tween.Complete();
                }
                tween.Kill();
                count++;
            }
            return count;
        }

        internal static int SetPlaying(object target, bool playing)
        {
            int count = 0;
            foreach (Tween tween in Matching(target))
            {
                if (tween.isPlaying != playing)
                {
                    tween.isPlaying = playing;
                    count++;
                }
            }
            return count;
        }

        private static List<Tween> Matching(object target)
        {
            return tweens.FindAll(t => t.isActive && t.sequenceParent == null && ReferenceEquals(t.target, target));
        }
    }
}
