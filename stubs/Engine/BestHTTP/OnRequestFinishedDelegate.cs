// Stand-in for Best HTTP's OnRequestFinishedDelegate (the plug-in is not available here).
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
