/*
 * Friend list response with the friend count, maximum and removal count, a tutorial flag, and a
 * list of Friend rows. Each row carries the user's id and nickname, a UserCharacter, level, grade
 * and icons, lastLoginDate, an isSendGift flag, a long remainTime and the online state.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_FriendList : RES_BaseMessage
    {
        public int friendCount;
        public int friendMaxCount;
        public int friendRemoveCount;
        public List<Friend> friends;
        public bool isTutorial;
    }

    public class Friend
    {
        public long userId;
        public string userNickname;
        public UserCharacter userCharacter;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public long lastLoginDate;
        public bool isSendGift;
        public long remainTime;
        public bool isOnline;
    }
}
