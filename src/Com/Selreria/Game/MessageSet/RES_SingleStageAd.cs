/*
 * Response with a result, long gold, gem and quiz point totals, an int vitamin total, and the
 * received amounts of each as ints.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_SingleStageAd : RES_BaseMessage
    {
        public string result;

        public long userGold;
        public long userGem;
        public int userVitamin;
        public long userQuizPoint;

        public int recevieGold;
        public int recevieGem;
        public int recevieVitamin;
        public int recevieQuizPoint;
    }
}
