using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_SingleAnswer : REQ_BaseMessage
    {
        public long quizId;        // 정답으로 제출할 퀴즈 아이디

        public int answer;         // 정답으로 제출한 보기

        public float usedTime;     // 한문제당 푸는데 걸렸던 시간

        public int combo;

        /// <summary>
        /// Marked as GET. quizId is read from GameInfo.quizId at construction; answer, usedTime and
        /// combo stay 0 until set.
        /// </summary>
        public REQ_SingleAnswer()
        {
            userId = UserInfo.userId;
            quizId = GameInfo.quizId;
            HTTPMethod = HTTPMethods.Get;
        }
    }
}
