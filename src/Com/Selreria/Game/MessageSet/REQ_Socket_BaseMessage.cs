using UnityEngine;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Base for websocket requests. It has no constructor, so derived requests set userId,
    /// clientStatus and, where needed, roomId in their own constructors.
    /// </summary>
    public class REQ_Socket_BaseMessage
    {
        public long userId;                 // 유저 아이디 정보

        public string requestDate;          // 요청 시간

        public string roomId;               // 방 아이디

        public string clientStatus;         // 클라이언트의 상태값

        public string requestCode;          // 요청 메시지 코드

        public string locale;               // 지역(국가) 코드

        public bool isSocket;               // 소켓 통신 여부, false - http, true - websocket
    }
}
