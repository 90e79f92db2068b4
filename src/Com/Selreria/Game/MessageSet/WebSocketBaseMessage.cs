/*
 * Base fields for websocket messages. Assigning serverStatus derives isSuccess and isServerError
 * from the status text.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class WebSocketBaseMessage
    {
        public string requestCode;
        public string requestDate;
        public bool isSocket;
        public bool isServerError;
        public bool isSuccess;
        private string _serverStatus;
        public string serverStatus {
            get {
                return _serverStatus;
            }
            set {
                _serverStatus = value;

                // Null or empty means failure, and the three named websocket errors mean failure
                // plus a server error. Any other status ending in "0", or exactly "GPS1", means
                // success; for example, "S200" succeeds and "S201" fails. The first branch
                // guarantees the string is non-empty before Substring reads its last character.
                // The setter never sets isServerError back to false, so once it is true it stays
                // true.
                if (string.IsNullOrEmpty (serverStatus)) {
                    isSuccess = false;
                } else if (serverStatus == "UnknowWebsocketServerError" ||
                    serverStatus == "NotFoundWebsocket" ||
                    serverStatus == "InalidWebsocketMessageSet") {
                    isServerError = true;
                    isSuccess = false;
                } else if (serverStatus.Substring (serverStatus.Length - 1, 1) == "0" ||
                     serverStatus == "GPS1") {
                    isSuccess = true;
                } else {
                    isSuccess = false;
                }
            }
        }
    }
}
