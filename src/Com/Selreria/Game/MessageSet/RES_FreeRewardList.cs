/*
 * Response wrapping FreeReward entries. Each entry gives an id, an ad type, count against
 * maxCount, PlayCount, an image URL, title and content, a url, and a reward type and value.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_FreeRewardList : RES_BaseMessage
    {
        public List<FreeReward> rewardList;
    }

    public class FreeReward
    {
        public long rewardId;
        public string adType;
        public int count;
        public int maxCount;
        public int PlayCount;
        public string imageUrl;
        public string title;
        public string content;
        public string url;
        public string rewardType;
        public int rewardValue;
    }

}
