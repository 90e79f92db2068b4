using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_BingoAnswer : REQ_Socket_BaseMessage
    {
        public int categoryIndex;    // 카테고리 인덱스
        public long quizId;          // 정답으로 제출한 퀴즈 아이디
        public int answer;           // 정답으로 제출한 보기
        public float usedTime;       // 퀴즈 풀이 소요 시간
        
        /// <summary>
        /// User and room are preset. categoryIndex, quizId, answer and usedTime stay 0 until the
        /// caller assigns them.
        /// </summary>
        public REQ_BingoAnswer()
        {
            userId = UserInfo.userId;
            roomId = GameInfo.roomId;
            clientStatus = "QBAC0";
        }
    }
}
