using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_BingoResult : RES_Socket_BaseMessage
    {
        public List<BingoResult> resultList;      // 게임 결과 리스트
        /// <summary>
        /// retryVitamin belongs to the whole reply, not to any single player's entry.
        /// </summary>
        public int   retryVitamin;       // 재도전시 필요 비타민
    }

    /// <summary>
    /// One entry per player. result is a plain string here, while ResultList.result in the
    /// multi-bingo reply uses GAME_RESULT.
    /// </summary>
    public class BingoResult
    {
        public long userId;        // 유저 아이디
        public string result;      // 승패 결과
        public long getPoint;      // 획득 예정 포인트
        public bool isLevelUp;     // 레벨업 여부
        public int userLevel;      // 유저 레벨
        public long userGold;      // 유저 골드
        public long userExp;       // 유저 경험치
        public long maxUserExp;    // 유저 최대 경험치
        public long totalExp;      // 총 획득 할 경험치
        public long expWin;        // 승리로 획득할 경험치
        public long expCharacter;  // 캐릭터로 획득할 경험치
        public long expBingo;      // 빙고 갯수만큼 획득할 경험치
        public long totalGold;     // 총 획득 할 골드
        public long goldWin;       // 승리로 획득할 골드
        public long goldCharacter; // 캐릭터로 획득할 골드
        public long goldBingo;     // 빙고당 획득할 골드
    }
}
