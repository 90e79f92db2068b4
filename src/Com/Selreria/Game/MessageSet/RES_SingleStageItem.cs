/*
 * Response with gold, an isItem flag and a result.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_SingleStageItem : RES_BaseMessage
    {
        public long userGold;
        public bool isItem;
        public string result;
    }
}
