/*
 * Response with the user's long gold and gem and int vitamin totals, the int amounts received, and
 * a result.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_QuestReward : RES_BaseMessage
    {
        public long userGold;
        public long userGem;
        public int userVitamin;

        public int recevieGold;
        public int recevieGem;
        public int recevieVitamin;

        public string result;

    }
}
