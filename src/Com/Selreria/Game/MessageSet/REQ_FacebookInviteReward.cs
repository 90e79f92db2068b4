/*
 * Request listing social ids. It copies the current user's id, and HTTPMethod keeps the enum's
 * default value.
 */
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_FacebookInviteReward : REQ_BaseMessage
    {
        public REQ_FacebookInviteReward()
        {
            userId = Common.UserInfo.userId;
        }
        public List<string> socialIdList;
    }
}
