/*
 * Socket request sending one chosen category, with user and room copied from shared state when it
 * is constructed.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_CategoryChoice : REQ_Socket_BaseMessage
    {
        public string category;       // 카테고리

        public REQ_CategoryChoice()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QCCC0";
        }
    }
}
