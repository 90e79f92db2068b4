/*
 * GET request submitting an answer for a quiz id; callers fill both fields, since the constructor
 * sets only user and method.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_EventAnswer : REQ_BaseMessage
    {
        public long quizId;            // 퀴즈 아이디

        public int answer;             // 정답

        public REQ_EventAnswer()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
