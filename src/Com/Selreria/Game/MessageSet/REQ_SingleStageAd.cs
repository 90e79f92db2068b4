/*
 * Request with one adStage integer and no constructor, so the base-class defaults apply.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_SingleStageAd : REQ_BaseMessage
    {
        public int adStage;
    }
}
