/*
 * GET request with no fields of its own, stamped with the current user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RankingStart : REQ_BaseMessage
    {
        public REQ_RankingStart()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
