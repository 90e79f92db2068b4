/*
 * POST request naming one quiz, prefilled from GameInfo.quizId at construction, so it targets
 * whichever quiz is current at that moment.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_QuizReport : REQ_BaseMessage
    {
        public long quizId;         // 퀴즈 아이디

        public REQ_QuizReport()
        {
            HTTPMethod = HTTPMethods.Post;
            userId = UserInfo.userId;
            quizId = GameInfo.quizId;
        }
    }
}
