using System.Collections.Generic;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_MultiBingoAnswer : RES_Socket_BaseMessage
    {
        public bool isRight;                       // 정답 여부
        public int categoryIndex;                  // 카테고리 인덱스
        /// <summary>
        /// One BingoInfo per userId; isGoldTime applies to the whole reply.
        /// </summary>
        public List<BingoInfo> userList;           // 보드판 리스트
        public bool isGoldTime;                    // 골드타임 유무
    }

    /// <summary>
    /// Board state of one player: bingoStatus is an enum and bingoList a list of strings.
    /// </summary>
    public class BingoInfo
    {
        public long userId;                        // 유저 아이디
        public BINGO_STATUS bingoStatus;           // 빙고 상태 여부
        public List<string> bingoList;             // 빙고 상태 리스트
    }
}
