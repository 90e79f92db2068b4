// Stand-in for Unity's Coroutine (engine not available here): one running coroutine and what it waits for.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal float waitUntil;
        internal int waitFrame;

        internal Coroutine()
        {
        }
    }
}
