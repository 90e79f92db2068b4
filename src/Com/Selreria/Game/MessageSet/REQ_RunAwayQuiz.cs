/*
 * Request carrying a quiz id list as one string; the constructor sets only the user id.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RunAwayQuiz : REQ_BaseMessage
    {
        public string quizIdList;    // 화면에 보여질 퀴즈 리스트

        public REQ_RunAwayQuiz()
        {
            userId = UserInfo.userId;
        }
    }
}
