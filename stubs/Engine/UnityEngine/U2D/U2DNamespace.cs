// Stand-in only: keeps the namespace UnityEngine.U2D (named by a using directive in src; nothing from it is used).
namespace UnityEngine.U2D
{
    internal static class U2DNamespace
    {
    }
}
