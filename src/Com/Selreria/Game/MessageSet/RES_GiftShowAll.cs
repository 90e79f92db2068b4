/*
 * Response giving gold, gem and vitamin totals, each as a long.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_GiftShowAll : RES_BaseMessage
    {
        public long totalGold;
        public long totalGem;
        public long totalVitamin;
    }
}
