// Stand-in only: Unity's script lifecycle (Awake, OnEnable, Start, Update, ..., OnDestroy) called by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Sends script messages by reflection, caching method lookups per type, misses included, and
    /// logging exceptions thrown inside a message instead of passing them on. Added registers a
    /// component and, unless a scene is being built (when it waits in pending), fills its
    /// placeholders and calls Sync. Sync sends Awake once the object is first active in the
    /// hierarchy, then OnEnable or OnDisable as that activity and the enabled flag change.
    /// DestroyNow first deactivates a GameObject so that live behaviours get OnDisable, then
    /// removes children before parents and sends OnDestroy only to awoken components. RunPass sends
    /// Start once per live script on a start pass, and sends the per-frame message only to scripts
    /// that have started.
    /// </summary>
    internal static class Lifecycle
    {
        // While a scene's roots are built, Awake/OnEnable and placeholder wiring wait (see SceneManager).
        internal static bool building;
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The most derived method of that name with at most one parameter, private ones included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!methods.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                methods[type] = cache;
            }
            MethodInfo found;
            if (cache.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[name] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Sends a message (Awake, OnEnable, ...) if the script has that method. Start may be a coroutine.
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null)
            {
                return;
            }
            object result = Call(c, m, arg);
            if (result is IEnumerator && message == "Start")
            {
                Scheduler.Start((MonoBehaviour)c, (IEnumerator)result, null);
            }
        }

        internal static void Added(Component c)
        {
            Register(c);
            if (building)
            {
                pending.Add(c);
                return;
            }
            Placeholders.Fill(c);
            Sync(c);
        }

        // Scripts with per-frame messages (the engine's own UI types have none).
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour && !Placeholders.IsEngineType(c.GetType()))
            {
                behaviours.Add((MonoBehaviour)c);
            }
        }

        // Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
        internal static void Sync(Component c)
        {
            if (building || c.m_Destroyed || ReferenceEquals(c.m_GameObject, null))
            {
                return;
            }
            bool active = c.m_GameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b == null || c.m_Destroyed)
            {
                return;
            }
            bool shouldLive = c.m_GameObject.activeInHierarchy && b.m_Enabled && b.awoken;
            if (shouldLive && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!c.m_GameObject.activeInHierarchy && b is MonoBehaviour)
            {
                Scheduler.Stop((MonoBehaviour)b, co => true);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!child.m_Destroyed)
                {
                    SyncTree(child.m_GameObject);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                go.m_ActiveSelf = false;
                if (wasActive)
                {
                    SyncTree(go);
                }
                go.m_ActiveSelf = true;
                DestroyTree(go);
                go.m_Transform.Attach(null);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                RemoveComponent(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                RemoveComponent(c);
            }
            go.m_Destroyed = true;
            GameObject.all.Remove(go);
        }

        static void RemoveComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (c is MonoBehaviour)
            {
                Scheduler.Stop((MonoBehaviour)c, co => true);
                Scheduler.CancelInvoke((MonoBehaviour)c, null);
            }
            if (!(c is Transform))
            {
                c.m_GameObject.components.Remove(c);
            }
        }

        // Components of that type on scene objects (active ones only unless includeInactive).
        internal static IEnumerable<Component> FindComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.m_Destroyed || !go.inScene || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // One pass of a per-frame message over the live scripts (Start first where not yet started).
        internal static void RunPass(string message, bool startPass, object arg = null)
        {
            behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.live || b.m_Destroyed)
                {
                    continue;
                }
                if (startPass)
                {
                    if (!b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                else if (b.started)
                {
                    Send(b, message, arg);
                }
            }
        }
    }
}
