/*
 * Request with no fields of its own; construction stamps only the user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RankingRetry : REQ_BaseMessage
    {
        public REQ_RankingRetry()
        {
            userId = UserInfo.userId;
        }
    }
}
