// Stand-in for Best HTTP's OnWebSocketErrorDelegate (the plug-in is not available here).
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, System.Exception ex);
}
