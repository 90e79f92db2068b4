using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Socket reply for one bingo quiz; isSuccess comes from serverStatus, not from these fields.
    /// </summary>
    public class RES_BingoQuiz : RES_Socket_BaseMessage
    {
        public long userGold;             // 유저 골드
        public long quizId;               // 퀴즈 아이디
        public string quiz;               // 기본 제시 문제
        public List<string> exampleList;  // 문제에 대한 보기들
        public int retryCount;          // 재도전 횟수
    }
}
