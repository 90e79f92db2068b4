/*
 * Socket request that carries a retry choice, stamped with the current user, room, a fixed client
 * status and the game type at construction.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_Again : REQ_Socket_BaseMessage
    {
        public RETRY_TYPE retryType;      // 계속하기, 다시하기
        public GAME_TYPE gameType;
        
        public REQ_Again()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QOGC0";
            gameType = Helper.GetGameType();
        }
    }
}
