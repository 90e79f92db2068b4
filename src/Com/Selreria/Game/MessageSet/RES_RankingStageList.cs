/*
 * Response giving a count, a rank and a long remaining date for both the weekly and the event
 * rankings, plus a tutorial flag.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_RankingStageList : RES_BaseMessage
    {
        public int weeklyCount;
        public int weeklyRank;
        public long weeklyRemainDate;
        public int eventCount;
        public int eventRank;
        public long eventRemainDate;
        public bool isTutorial;

    }
}
