using System.Collections.Generic;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Final multi-bingo results. categoryIndex and retryVitamin apply to the whole reply, while
    /// resultList holds one entry per player.
    /// </summary>
    public class RES_MultiBingoResult : RES_Socket_BaseMessage
    {
        public List<ResultList> resultList;      // 게임 결과 리스트
        public int categoryIndex;                // 카테고리 인덱스
        public int retryVitamin;              // 재도전시 필요 비타민
    }

    /// <summary>
    /// Per-player result. result is the GAME_RESULT enum, while BingoResult.result is a string, and
    /// the points field is named point rather than getPoint. The board fields repeat those in
    /// BingoInfo.
    /// </summary>
    public class ResultList
    {
        public long userId;           // 유저 아이디
        public string userNickname;   // 유저닉네임
        public GAME_RESULT result;    // 승패 결과 NORMAL, WIN, LOSE값이 대입 된다.
        public int bingoCount;        // 유저의 빙고 갯수
        public long point;            // 획득 예정 포인트
        public long score;            // 유저 스코어
        public bool isLevelUp;        // 레벨업 여부
        public int userLevel;         // 유저 레벨
        public string userGrade;      // 유저 계급
        public int iconCount;         // 유저 아이콘 개수
        public long userGold;         // 유저 골드
        public long userExp;          // 유저 경험치
        public long maxUserExp;       // 유저 최대 경험치
        public long prevMaxUserExp;   // 이전 유저 최대 경험치
        public long totalExp;         // 총 획득 할 경험치
        public long expWin;           // 승리로 획득할 경험치
        public long expCharacter;     // 캐릭터로 획득할 경험치
        public long expBingo;         // 빙고 라인당 획득할 경험치
        public long totalGold;        // 총 획득 할 골드
        public long goldWin;          // 승리로 획득할 골드
        public long goldCharacter;    // 캐릭터로 획득할 골드
        public long goldBingo;        // 빙고 라인당 획득할 골드
        public BINGO_STATUS bingoStatus;           // 빙고 상태 여부
        public List<string> bingoList;             // 빙고 상태 리스트
    }
}
