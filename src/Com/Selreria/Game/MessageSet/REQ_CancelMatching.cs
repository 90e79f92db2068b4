/*
 * Socket request whose constructor stamps user, room, a fixed client status and the game type from
 * Helper.GetGameType; later changes to those shared values do not reach it.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_CancelMatching : REQ_Socket_BaseMessage
    {
        public GAME_TYPE gameType;      // 게임 타입

        public REQ_CancelMatching()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QCMC0";
            gameType = Helper.GetGameType();
        }
    }
}
