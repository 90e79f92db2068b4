/*
 * Response with a result, the user's gold, gem, vitamin and quiz point totals, and the amounts
 * received of each.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_ReviewRewardGet : RES_BaseMessage
    {
        public string result;

        public long userGold;
        public long userGem;
        public int userVitamin;
        public long userQuizPoint;

        public long recevieGold;
        public long recevieGem;
        public int recevieVitamin;
        public long recevieQuizPoint;
    }
}
