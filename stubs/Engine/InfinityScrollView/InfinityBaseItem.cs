// Stand-in for OneP InfinityScrollView's InfinityBaseItem (the plug-in is not available here): a list row that knows its index.
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityBaseItem : MonoBehaviour
    {
        public int Index { get; set; }

        public virtual void Reload(InfinityScrollView infinity, int _index)
        {
            Index = _index;
        }
    }
}
