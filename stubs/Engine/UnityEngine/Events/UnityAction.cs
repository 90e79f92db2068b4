// Stand-in for Unity's UnityAction (engine not available here).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
