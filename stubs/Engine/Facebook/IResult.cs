// Stand-in for the Facebook SDK's IResult (the SDK is not available here).
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }
}
