// Stand-in helper for the Facebook SDK (the SDK is not available here): an answer with an empty "data" list and nothing else.
using System.Collections.Generic;

namespace Facebook.Unity
{
    internal sealed class EmptyResult : IGraphResult, IPayResult
    {
        private readonly Dictionary<string, object> resultDictionary = new Dictionary<string, object>
        {
            { "data", new List<object>() }
        };

        public IDictionary<string, object> ResultDictionary
        {
            get { return resultDictionary; }
        }
    }
}
