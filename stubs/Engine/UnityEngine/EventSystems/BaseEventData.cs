// Stand-in for Unity's BaseEventData (engine not available here).
namespace UnityEngine.EventSystems
{
    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public GameObject selectedObject { get; set; }
    }
}
