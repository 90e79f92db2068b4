/*
 * Socket request with a sender id and game type, both left to the caller; roomId stays null unless
 * the caller sets it.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_InviteGo : REQ_Socket_BaseMessage
    {
        public long sendUserId;       // 전송 유저아이디
        public GAME_TYPE gameType;    // 게임 타입

        public REQ_InviteGo()
        {
            userId = UserInfo.userId;
            clientStatus = "QIGC0";
        }
    }
}
