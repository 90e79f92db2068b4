// Stand-in for Best HTTP's OnWebSocketClosedDelegate (the plug-in is not available here).
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
}
