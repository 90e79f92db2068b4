/*
 * Socket request for quizzes in one category index, carrying a retry flag and the quiz ids to show
 * as one string.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_BingoQuiz : REQ_Socket_BaseMessage
    {
        public int categoryIndex;    // 카테고리 인덱스
        public string category;      // 카테고리
        public bool isRetry;         // 재도전 여부
        public string quizIds;       // 화면에 보여질 퀴즈 리스트

        public REQ_BingoQuiz()
        {
            userId = UserInfo.userId;
            // Reads GameInfo.roomId at construction, so build this only after the room id is
            // known.
            roomId = Common.GameInfo.roomId;
            clientStatus = "QBQC0";
        }
    }
}
