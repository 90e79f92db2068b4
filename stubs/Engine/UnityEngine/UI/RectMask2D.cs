// Stand-in for Unity's UI RectMask2D (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour
    {
    }
}
