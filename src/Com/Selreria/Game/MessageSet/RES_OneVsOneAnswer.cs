using System.Collections.Generic;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_OneVsOneAnswer : RES_Socket_BaseMessage
    {
        public List<AnswerUserList> userList;      // 유저리스트
    }

    /// <summary>
    /// One entry per userId; combo is that user's int streak count.
    /// </summary>
    public class AnswerUserList
    {
        public long userId;         // 유저아이디
        public bool isRight;        // 정답 여부
        public long getPoint;       // 획득 할 점수
        public int combo;           // 연승 횟수
    }
}
