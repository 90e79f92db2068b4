/*
 * Reply whose only field maps string keys to quiz details.
 */
using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_RankingNextQuiz : RES_BaseMessage
    {
        public Dictionary<string, QuizInfo> quizList;    // 퀴즈 리스트
    }
}
