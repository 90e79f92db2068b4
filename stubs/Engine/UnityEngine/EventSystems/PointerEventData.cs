// Stand-in for Unity's PointerEventData (engine not available here).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public GameObject pointerPress { get; set; }
        public Vector2 position { get; set; }
    }
}
