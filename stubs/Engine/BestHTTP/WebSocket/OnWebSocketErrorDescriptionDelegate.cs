// Stand-in for Best HTTP's OnWebSocketErrorDescriptionDelegate (the plug-in is not available here).
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);
}
