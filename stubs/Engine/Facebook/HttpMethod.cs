// Stand-in for the Facebook SDK's HttpMethod (the SDK is not available here).
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}
