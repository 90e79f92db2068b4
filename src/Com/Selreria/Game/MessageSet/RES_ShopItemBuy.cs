/*
 * Response with the item code, new gem, gold, vitamin and quiz point totals, and a result.
 */
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_ShopItemBuy : RES_BaseMessage
    {
        public string itemCode;
        public long userGem;
        public long userGold;
        public int userVitamin;
        public long userQuizPoint;
        public string result;
    }
}
