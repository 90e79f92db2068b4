using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_RunAwayQuiz : RES_BaseMessage
    {
        public string roomId;                             // 방 아이디
        /// <summary>
        /// An int position, the same type as moveStep and userStep in the other run-away replies.
        /// </summary>
        public int step;                                  // 현재 위치
        public Dictionary<string, QuizInfo> quizList;     // 퀴즈리스트
        public string result;                             // result(solo, together, battle)
    }
}
