/*
 * Socket request submitting an answer index for a quiz within a category index, with room and user
 * copied from shared state when constructed.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_MultiBingoAnswer : REQ_Socket_BaseMessage
    {
        public int categoryIndex;    // 카테고리 인덱스
        public long quizId;          // 정답으로 제출한 퀴즈 아이디
        public int answer;           // 정답으로 제출한 보기
        
        public REQ_MultiBingoAnswer()
        {
            roomId = GameInfo.roomId;
            userId = UserInfo.userId;
            clientStatus = "QMAC0";
        }
    }
}
