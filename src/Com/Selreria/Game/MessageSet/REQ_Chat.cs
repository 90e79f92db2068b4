/*
 * Socket request carrying a chat type, stamped with user, room and a fixed client status when
 * created.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_Chat : REQ_Socket_BaseMessage
    {
        public CHAT_TYPE chatType;

        public REQ_Chat()
        {
            userId = UserInfo.userId;
            clientStatus = "QCHC0";
            roomId = GameInfo.roomId;
        }
        
    }
}
