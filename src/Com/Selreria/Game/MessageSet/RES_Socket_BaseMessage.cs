/*
 * Base for socket replies whose serverStatus setter derives isSuccess from each assigned status
 * and raises isServerError for three named websocket failures; nothing here lowers it again.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_Socket_BaseMessage
    {
        public long userId;               // 유저 아이디 정보

        public string roomId;             // 방 아이디

        public bool isServerError;            // 서버에 치명적인 오류가 발생했을 경우 true

        public bool isSuccess;            // 성공 여부

        private string _serverStatus;
        public string serverStatus
        {
            set
            {
                _serverStatus = value;

                // The checks read back through the getter, so the value is stored first; the empty
                // check also keeps Substring from throwing.
                if (string.IsNullOrEmpty(serverStatus))
                {
                    isSuccess = false;
                }
                else if (serverStatus == "UnknowWebsocketServerError" || serverStatus == "NotFoundWebsocket" || serverStatus == "InalidWebsocketMessageSet")
                {
                    isServerError = true;
                    isSuccess = false;
                }
                else
                {
                    // Success when the last character is 0 or the whole status is GPS1; any other
                    // status ending in 1 fails.
                    isSuccess = serverStatus.Substring(serverStatus.Length - 1, 1) == "0" || serverStatus == "GPS1" ? true : false;
                }
            }

            get
            {
                return _serverStatus;
            }
        } // 서버 응답 코드
    }
}
