/*
 * Request carrying already-solved quiz ids as one string; the constructor sets only the user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_EventNextQuiz : REQ_BaseMessage
    {
        public string quizIdList;    // 풀어본 문제 아이디 리스트

        public REQ_EventNextQuiz()
        {
            userId = UserInfo.userId;
        }

    }
}
