/*
 * Socket request with no fields of its own, stamped with user, room and a fixed client status.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_Out : REQ_Socket_BaseMessage
    {
        public REQ_Out()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QOTC0";
        }
    }
}
