/*
 * Response listing Gift entries. Each entry has an id, type, title and content, getDate and
 * remainDate as longs, and a reward type with an integer value.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_GiftList : RES_BaseMessage
    {
        public List<Gift> list;
    }

    public class Gift
    {
        public long giftId;
        public string giftType;
        public string title;
        public long getDate;
        public string content;
        public long remainDate;
        public string rewardType;
        public int rewardValue;
    }

}
