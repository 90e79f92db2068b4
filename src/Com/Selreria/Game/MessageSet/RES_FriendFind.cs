/*
 * Response listing FriendFind rows. Each row holds the user's id and nickname, a UserCharacter,
 * level, grade and icon count, lastLoginDate as a long, a state string and an online flag.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_FriendFind : RES_BaseMessage
    {
        public List<FriendFind> friends;
    }

    public class FriendFind
    {
        public long userId;
        public string userNickname;
        public UserCharacter userCharacter;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public long lastLoginDate;
        public string state;
        public bool isOnline;
    }
}
