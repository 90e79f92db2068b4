// Stand-in for Unity's EventSystem (engine not available here): only what PointerEventData needs.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
