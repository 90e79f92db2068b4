/*
 * Ranking response with the user's own nickname, level, grade, icons and character, the previous
 * rank and the before-reward type, value and URL. It also carries remainDate, an event reward URL,
 * the list of Ranking rows and a result. Each Ranking row carries the rank, the user's identity
 * and character, clearQuiz, a float clearTime and reward data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_RankingStageRankList : RES_BaseMessage
    {
        public bool isRemainNew;
        public int beforeRank;
      
        public string userNickname;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public UserCharacter userCharacter;
        public string beforeRewardType;
        public int beforeRewardVale;
        public string beforeRewardUrl;
        public long remainDate;
        public string eventRewardUrl;
        public List<Ranking> ranks;
        public string result;
    }
    public class Ranking
    {
        public int rank;
        public long userId;
        public string userNickname;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public UserCharacter userCharacter;
        public int clearQuiz;
        public float clearTime;
        public string rewardType;
        public int rewardValue;
        public string rewardUrl;
        /// <summary>
        /// rewardSprite holds a Unity Sprite object, unlike the plain data beside it such as
        /// rewardUrl.
        /// </summary>
        public Sprite rewardSprite;
    }
}
