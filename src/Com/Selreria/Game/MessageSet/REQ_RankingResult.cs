/*
 * POST request reporting time used and the solved quiz id list; callers fill both after
 * construction stamps the user.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RankingResult : REQ_BaseMessage
    {
        public float usedTime;          // 게임 소요 시간

        public string quizIdList;       // 푼 문제 아이디 리스트

        public REQ_RankingResult()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }
    }
}
