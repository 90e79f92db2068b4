// Stand-in only: runs Unity's coroutines, Invoke timers and delayed Destroy calls from the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scheduler
    {
        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float due;
            internal float repeat;
        }

        sealed class PendingDestroy
        {
            internal Object target;
            internal float due;
        }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        internal static void Clear()
        {
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        internal static Coroutine Finished()
        {
            Coroutine c = new Coroutine();
            c.done = true;
            return c;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || ReferenceEquals(owner.m_GameObject, null) || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return Finished();
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.waitFrame = Time.frameCount;
            c.waitFor = y;
            if (y is WaitForSeconds)
            {
                c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is IEnumerator && !(y is CustomYieldInstruction))
            {
                c.waitFor = Start(c.owner, (IEnumerator)y, null);
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            if (w is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)w).keepWaiting;
            }
            // Any other yield value waits for a later frame here, WaitForEndOfFrame included,
            // unlike Unity, which resumes that one within the same frame.
            if (Time.frameCount <= c.waitFrame)
            {
                return false;
            }
            return !(w is WaitForSeconds) || Time.time >= c.waitUntil;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.methodName = methodName;
            i.due = Time.time + time;
            i.repeat = repeat;
            invokes.Add(i);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due)
                {
                    continue;
                }
                if (i.repeat > 0f)
                {
                    i.due += i.repeat;
                }
                else
                {
                    invokes.Remove(i);
                }
                if (i.owner.m_Destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                MethodInfo m = Lifecycle.FindMethod(i.owner.GetType(), i.methodName);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
                    continue;
                }
                Lifecycle.Call(i.owner, m, null);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            PendingDestroy d = new PendingDestroy();
            d.target = target;
            d.due = Time.time + delay;
            destroys.Add(d);
        }

        // Destroy(obj) takes effect at the end of the frame; Destroy(obj, t) once t seconds have passed.
        internal static void RunDestroys()
        {
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (Time.time >= d.due)
                {
                    destroys.Remove(d);
                    Lifecycle.DestroyNow(d.target);
                }
            }
        }
    }
}
