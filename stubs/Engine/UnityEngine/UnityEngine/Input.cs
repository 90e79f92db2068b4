// Stand-in for Unity's Input (engine not available here): buttons and keys pressed through Host.PressButton/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly object gate = new object();
        static readonly HashSet<string> next = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        public static bool multiTouchEnabled { get; set; }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static bool GetButtonDown(string buttonName)
        {
            // Any name works, while Unity throws for a button not set up in the Input Manager.
            return down.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key.ToString());
        }

        internal static void Press(string name)
        {
            lock (gate)
            {
                next.Add(name);
            }
        }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                down.Clear();
                down.UnionWith(next);
                next.Clear();
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Clear()
        {
            lock (gate)
            {
                next.Clear();
                down.Clear();
            }
        }
    }
}
