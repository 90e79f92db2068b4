// Stand-in for Best HTTP's OnWebSocketOpenDelegate (the plug-in is not available here).
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
