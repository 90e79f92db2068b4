// Stand-in for Best HTTP's HTTPResponse (the plug-in is not available here): the status code and the body as text.
namespace BestHTTP
{
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public int StatusCode { get; private set; }

        public string DataAsText { get; private set; }
    }
}
