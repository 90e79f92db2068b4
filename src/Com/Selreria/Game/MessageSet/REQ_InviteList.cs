/*
 * GET request with no fields of its own, stamped with the current user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_InviteList : REQ_BaseMessage
    {
        public REQ_InviteList()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
