/*
 * POST request carrying solved quiz ids; the constructor sets only the HTTP method, not the user
 * id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RunAwayResult : REQ_BaseMessage
    {
        public string quizIdList;       // 푼 문제 아이디 리스트

        public REQ_RunAwayResult()
        {
            HTTPMethod = HTTPMethods.Post;
        }
    }
}
