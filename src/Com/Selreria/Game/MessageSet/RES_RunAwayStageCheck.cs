/*
 * Response with gold, vitamin and a result string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_RunAwayStageCheck : RES_BaseMessage
    {
        public long userGold;
        public int userVitamin;
        public string result;
    }
}
