using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Shared fields for HTTP message bodies. isSuccess and isServerError are derived from
    /// serverStatus and are not meant to be set on their own.
    /// </summary>
    public class BaseMessage
    {
        public BaseMessage()
        {
            // Reads UserInfo.userId once, at construction, so a message built before the id
            // changes keeps the old value.
            userId = UserInfo.userId;
        }

        public long userId;                     // 유저 아이디

        public string requestDate;              // 요청 시간

        public string responseDate;             // 응답 시간

        public string code;                     // 상태 코드

        public string localeMessage;            // 디바이스 언어별 메시지 내용(서버에서 보내는)

        public string url;                      // 요청 URL

        public string clientStatus;             // 클라이언트의 상태값
        
        public string locale;                   // 지역(국가) 코드

        public string requestCode;              // 요청 메시지 코드

        public bool isSocket;                   // 소켓 통신 여부, false - http, true - websocket

        public bool isServerError;              // 서버에 치명적인 오류가 발생했을 경우 true

        public bool isSuccess;                  // 성공 여부

        public HTTPMethods HTTPMethod;          // API 통신방식
        
        private string _serverStatus;
        /// <summary>
        /// Setting this recomputes isSuccess. Empty gives false, and one of the three websocket
        /// error names gives isServerError true. Otherwise it succeeds when the last character is
        /// "0" or the value is "GPS1", e.g. "AB0" succeeds, "AB1" fails, "GPS1" succeeds.
        /// </summary>
        public string serverStatus
        {
            set
            {
                // Stored first because the checks below read the value back through the getter.
                _serverStatus = value;

                if (string.IsNullOrEmpty(serverStatus))
                {
                    isSuccess = false;
                }
                else if (serverStatus == "UnknowWebsocketServerError" || serverStatus == "NotFoundWebsocket" || serverStatus == "InalidWebsocketMessageSet")
                {
                    // isServerError is only ever set to true; a later status does not clear it.
                    isServerError = true;
                    isSuccess = false;
                }
                else
                {
                    // The value is non-empty here, so Length - 1 is at least 0.
                    if (serverStatus.Substring(serverStatus.Length - 1, 1) == "0" || serverStatus == "GPS1")
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }
            }

            get
            {
                return _serverStatus;
            }
        } // 서버 응답 코드
        
    }
}
