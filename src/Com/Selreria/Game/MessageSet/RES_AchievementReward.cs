/*
 * Response reporting the user's gold, gem and vitamin totals, the amounts just received of each,
 * and a result string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_AchievementReward : RES_BaseMessage
    {
        public long userGold;
        public int userGem;
        public int userVitamin;

        public long recevieGold;
        public int recevieGem;
        public int recevieVitamin;

        public string result;
    }
}
