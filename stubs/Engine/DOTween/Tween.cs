// Stand-in for DOTween's Tween (the plug-in is not available here): the state and time-line every tween shares.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;
        internal bool isPlaying = true;
        internal bool isActive = true;
        internal bool isComplete;
        private float elapsed;

        internal Tween()
        {
            easeType = DOTween.defaultEaseType;
            DOTween.Register(this);
        }

        // Length with delay and loops (infinite loops: never ends).
        internal float FullLength
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object unityObject = target as UnityEngine.Object;
                return !ReferenceEquals(unityObject, null) && unityObject == null;
            }
        }

        // A root tween moves by the frame's time; a nested one is moved by its sequence.
        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            elapsed += deltaTime;
            Goto(elapsed);
        }

        // position: time since this tween was started, its delay included.
        internal abstract void Goto(float position);

        internal void Complete()
        {
            if (isComplete || !isActive)
            {
                return;
            }
            if (loops < 0)
            {
                CompleteInfinite();
                return;
            }
            Goto(float.MaxValue);
        }

        internal virtual void CompleteInfinite()
        {
            isComplete = true;
            Fire(onComplete);
        }

        internal void Kill()
        {
            isActive = false;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
