/*
 * GET request with no fields of its own, stamped with the current user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_EventStart : REQ_BaseMessage
    {
        public REQ_EventStart()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
