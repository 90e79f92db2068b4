// Stand-in for Unity's IEventSystemHandler (engine not available here).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
