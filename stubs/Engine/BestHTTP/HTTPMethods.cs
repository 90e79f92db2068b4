// Stand-in for Best HTTP's HTTPMethods (the plug-in is not available here); the numbers are the ones the request bodies carry.
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// Head, Patch and the other Best HTTP methods are missing in this stub.
        /// </summary>
        Get = 0,
        Post = 2,
        Put = 3,
        Delete = 4
    }
}
