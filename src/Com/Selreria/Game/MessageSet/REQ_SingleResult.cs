using System.Collections.Generic;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_SingleResult : REQ_BaseMessage
    {
        public List<SingleQuizInfo> quizInfoList;   // 퀴즈별 정답 여부, 획득한 점수 리스트 [{"quizId":1, "isRight":true, "getPoint":20}, {"quizId":3, "isRight":false, "getPoint":40}]

        public long quizId;                         // 정답으로 제출할 퀴즈 아이디

        public int answer;                          // 정답으로 제출한 보기

        public float usedTime;                      // 게임 소요 시간

        public bool isItem;                           // 아이템 사용 여부

        public string quizIdList;                   // 푼 문제 아이디 리스트

        public int chapterNumber;                   // 챕터번호

        public int stageNumber;                     // 스테이지번호

        public int combo;                           // 연승

        /// <summary>
        /// Marked as POST. quizId, the quiz id list, chapter and stage are read from GameInfo once,
        /// here; later changes in GameInfo are not reflected. quizInfoList stays null until
        /// assigned, and answer, usedTime, isItem and combo keep their defaults.
        /// </summary>
        public REQ_SingleResult()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
            quizId = GameInfo.quizId;
            quizIdList = GameInfo.GetQuizIdList();
            chapterNumber = GameInfo.chapterNumber;
            stageNumber = GameInfo.stageNumber;
        }
    }
}
