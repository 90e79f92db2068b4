// Stand-in for the Facebook SDK's FacebookDelegate (the SDK is not available here).
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
