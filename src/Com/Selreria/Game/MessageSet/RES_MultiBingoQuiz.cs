using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_MultiBingoQuiz : RES_Socket_BaseMessage
    {
        public string userNickname;                       // 해당 카테고리를 선택한 유저 닉네임
        public bool isRetry;                              // 재도전 여부
        public long userGold;                             // 유저 골드
        public int categoryIndex;                            // 카테고리 인덱스
        /// <summary>
        /// Same string-keyed QuizInfo map as the other quiz replies; categoryIndex is an int.
        /// </summary>
        public Dictionary<string, QuizInfo> quizList;     // 퀴즈리스트
    }
}
