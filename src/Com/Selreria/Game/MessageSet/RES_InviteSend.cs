using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Describes the inviter and the offered game. serverId is an int, matching the REQ_Join(int)
    /// parameter.
    /// </summary>
    public class RES_InviteSend : RES_Socket_BaseMessage
    {
        public long sendUserId;            // 초대자 유저아이디
        public int sendUserLevel;          // 초대자 유저레벨
        public string userGrade;           // 유저계급
        public int iconCount;              // 아이콘 카운트
        public string sendUserNickname;    // 초대자 유저닉네임
        public int vitaminCount;           // 초대자 비타민
        public UserCharacter sendUserCharacter;// 초대자 아이돌
        public GAME_TYPE gameType;         // 게임 타입
        /// <summary>
        /// Unlike RES_InviteGo, the URL here comes with a serverId.
        /// </summary>
        public string gameSocketUrl;       // 통신 서버 URL
        public int serverId;          // 서버 아이디
    }
}
