/*
 * Socket join request; both constructors copy user, room, category and a fixed client status from
 * shared state at construction.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_Join : REQ_Socket_BaseMessage
    {
        public string category;       // 카테고리

        public GAME_TYPE gameType;    // 게임 타입

        public int serverId;     // 소켓 서버 아이디

        public bool isInvite;		 // 초대받은 자 or 외부링크 통한 접속자 플레이유무

        /// <summary>
        /// Game type comes from GameInfo.gameType here, the server id from the argument, and
        /// isInvite is set false.
        /// </summary>
        public REQ_Join(int _serverId)
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QJOC0";
            category = GameInfo.category;
            gameType = GameInfo.gameType;
            serverId = _serverId;
            isInvite = false;
        }

        /// <summary>
        /// Game type comes from Helper.GetGameType instead; serverId stays 0 and isInvite false
        /// unless the caller sets them.
        /// </summary>
        public REQ_Join()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QJOC0";
            category = GameInfo.category;
            gameType = Helper.GetGameType();
        }
    }
}
