// Stand-in for Unity's AbstractEventData (engine not available here).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        public bool used { get; private set; }

        public virtual void Use()
        {
            used = true;
        }
    }
}
