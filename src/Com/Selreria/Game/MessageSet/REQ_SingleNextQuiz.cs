/*
 * GET request for next quizzes that copies user, chapter and stage from shared state at
 * construction; the solved-id list is left to the caller.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_SingleNextQuiz : REQ_BaseMessage
    {
        public int chapterNumber;  // 챕터번호

        public int stageNumber;    // 스테이지번호

        public string quizIdList;  // 풀어본 문제 아이디 리스트

        public REQ_SingleNextQuiz()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
            chapterNumber = GameInfo.chapterNumber;
            stageNumber = GameInfo.stageNumber;
        }
    }
}
