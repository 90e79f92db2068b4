/*
 * Response listing Achievement entries plus an isTutorial flag. Each entry pairs separate Google
 * and iOS ids with title, content and image, tracks progress as achieceValue against totalValue,
 * and carries a reward type and value along with isReward and isComplete.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_AchievementList : RES_BaseMessage
    {
        public List<Achievement> list;
        public bool isTutorial;
    }

    public class Achievement
    {
        public int achievementId;
        public string googleId;
        public string iosId;

        public string title;
        public string content;
        public string image;

        public int totalValue;
        public int achieceValue;

        public string rewardType;
        public int rewardValue;
        public bool isReward;
        public bool isComplete;
    }
}
