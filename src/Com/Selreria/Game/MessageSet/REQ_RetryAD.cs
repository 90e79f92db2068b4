/*
 * GET request with no fields of its own, stamped with the current user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RetryAD : REQ_BaseMessage
    {
        public REQ_RetryAD()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
