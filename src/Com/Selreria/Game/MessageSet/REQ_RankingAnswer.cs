/*
 * GET request submitting an answer index for a quiz id; callers set both, since the constructor
 * fills only user and method.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RankingAnswer : REQ_BaseMessage
    {
        public long quizId;        // 정답으로 제출할 퀴즈 아이디

        public int answer;         // 정답으로 제출한 보기

        public REQ_RankingAnswer()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
