using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_InviteList : RES_BaseMessage
    {
        /// <summary>
        /// One InviteInfo per friend, while result is a single string for the whole reply.
        /// </summary>
        public List<InviteInfo> inviteList;
        public string result;   // 초대 결과
    }

    /// <summary>
    /// Per-friend entry; userCharacter is a nested object and isOnline a plain flag.
    /// </summary>
    public class InviteInfo
    {
        public long userId;                 // 초대 친구 유저아이디
        public int userLevel;               // 초대 친구 유저레벨
        public string userGrade;            // 초대 친구 유저계급
        public int iconCount;               // 초대 친구 아이콘 카운트
        public string userNickname;         // 초대 친구 유저닉네임
        public UserCharacter userCharacter; // 초대 친구 아이돌
        public bool isOnline;               // 초대 친구 온라인 유무
    }
}
