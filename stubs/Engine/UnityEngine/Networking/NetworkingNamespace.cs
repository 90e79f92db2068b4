// Stand-in only: keeps the namespace UnityEngine.Networking (named by a using directive in src; nothing from it is used).
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace
    {
    }
}
