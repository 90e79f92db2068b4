using Com.Selreria.Game.Common;
using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_Join : RES_Socket_BaseMessage
    {
        public int playTime;             // 플레이타임(초)

        public GAME_TYPE gameType;       // 게임타입

        /// <summary>
        /// Holds one entry per player; each UserList instance describes a single user despite the
        /// name.
        /// </summary>
        public List<UserList> userList;  // 유저리스트
    }

    public class UserList
    {
        public long userId;                  // 유저아이디

        public UserCharacter userCharacter; // 아이돌 정보 리스트

        public string userNickname;          // 유저닉네임

        public int userLevel;                // 유저 레벨

        public string userGrade;             // 유저 계급

        public int iconCount;                // 유저 아이콘 카운트

        public long userGold;                // 유저 골드

        /// <summary>
        /// category is stored on each player's entry, not once for the room.
        /// </summary>
        public string category;              // 카테고리
    }
}
