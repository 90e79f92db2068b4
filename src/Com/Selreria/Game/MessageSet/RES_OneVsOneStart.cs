using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_OneVsOneStart : RES_Socket_BaseMessage
    {
        public Dictionary<string, QuizInfo> quizList;      // 퀴즈리스트
    }

    /// <summary>
    /// Shared by every quiz map in these replies: event, ranking, single, one-vs-one, multi-bingo
    /// and run-away.
    /// </summary>
    public class QuizInfo
    {
        public long quizId;              // 퀴즈 아이디
        public long quizGroupId;         // 퀴즈 그룹 아이디
        public string quiz;              // 기본 제시 문제
        public List<string> exampleList; // 문제에 대한 보기들
        public string category;          // 카테고리
    }
}
