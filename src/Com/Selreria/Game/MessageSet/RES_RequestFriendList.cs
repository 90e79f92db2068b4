/*
 * Response with the friend count and maximum and a list of RequestFriend rows. Each row holds the
 * user's identity, a UserCharacter, level, grade, icons, lastLoginDate, an isSendRequest flag and
 * the online state.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_RequestFriendList : RES_BaseMessage
    {
        public int friendCount;
        public int friendMaxCount;
        public List<RequestFriend> friends;
    }

    public class RequestFriend
    {
        public long userId;
        public string userNickname;
        public UserCharacter userCharacter;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public long lastLoginDate;
        public bool isSendRequest;
        public bool isOnline;
    }
}
