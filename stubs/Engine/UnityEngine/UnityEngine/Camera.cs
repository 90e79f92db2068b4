// Stand-in for Unity's Camera (engine not available here).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
    }
}
