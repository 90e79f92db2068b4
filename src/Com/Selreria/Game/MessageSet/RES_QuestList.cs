/*
 * Quest list response with a tutorial flag. Each Quest has an id, mode and type strings, a name,
 * content and image, progress as achieceValue against totalValue, and a reward type and value with
 * isReward and isComplete.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_QuestList : RES_BaseMessage
    {
        public List<Quest> list;
        public bool isTutorial;
    }

    public class Quest
    {
        public int questId;

        public string questMode;
        public string questType;

        public string questName;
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
