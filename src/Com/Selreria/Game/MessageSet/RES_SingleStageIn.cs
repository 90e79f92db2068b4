/*
 * Response with chapter and stage numbers, gold, vitamin and a result.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_SingleStageIn : RES_BaseMessage
    {
        public int chapterNumber;
        public int stageNumber;

        public long userGold;
        public int userVitamin;
        public string result;
    }
}
