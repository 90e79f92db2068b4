/*
 * Socket reply whose only field maps string keys to quiz details.
 */
using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_OneVsOneNextQuiz : RES_Socket_BaseMessage
    {
        public Dictionary<string, QuizInfo> quizList;      // 퀴즈리스트
    }
}
