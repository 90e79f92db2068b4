// Stand-in for Best HTTP's OnWebSocketMessageDelegate (the plug-in is not available here).
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
}
