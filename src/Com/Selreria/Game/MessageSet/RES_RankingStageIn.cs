/*
 * Response whose one added field is a result string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_RankingStageIn : RES_BaseMessage
    {
        public string result;
    }
}
