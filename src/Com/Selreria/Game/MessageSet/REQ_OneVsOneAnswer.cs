/*
 * Socket request submitting an answer index for a quiz id; room and user are copied from shared
 * state when it is created.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_OneVsOneAnswer : REQ_Socket_BaseMessage
    {
        public int answer;          // 정답으로 제출한 보기
        public long quizId;         // 정답으로 제출한 퀴즈 아이디

        public REQ_OneVsOneAnswer()
        {
            clientStatus = "QOAC0";
            roomId = GameInfo.roomId;
            userId = UserInfo.userId;
        }
    }
}
