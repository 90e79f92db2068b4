/*
 * Request naming one reward by id. Only userId is preset, so HTTPMethod keeps its enum default.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_FreeRewardGet : REQ_BaseMessage
    {
        public REQ_FreeRewardGet()
        {
            userId = UserInfo.userId;
        }

        public long rewardId;
    }
}
