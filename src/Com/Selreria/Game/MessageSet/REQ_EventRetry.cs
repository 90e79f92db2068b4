/*
 * Request with no fields of its own; construction stamps only the user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_EventRetry : REQ_BaseMessage
    {
        public REQ_EventRetry()
        {
            userId = UserInfo.userId;
        }
    }
}
