// Stand-in for the Facebook SDK's IGraphResult (the SDK is not available here).
namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
    }
}
