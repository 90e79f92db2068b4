// Stand-in for the Facebook SDK's IPayResult (the SDK is not available here).
namespace Facebook.Unity
{
    public interface IPayResult : IResult
    {
    }
}
