using System.Collections.Generic;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_OneVsOneResult : RES_Socket_BaseMessage
    {
        public List<UserTotalResult> resultList;    // 게임 결과 리스트
        /// <summary>
        /// retryVitamin applies to the whole reply, not to each player.
        /// </summary>
        public int retryVitamin;                    // 재도전시 필요 비타민
    }

    /// <summary>
    /// Per-player totals. score is the count of right answers and totalPoint the points, so the two
    /// must not be swapped. usedTime is a float, and result uses the same GAME_RESULT enum as
    /// ResultList.result.
    /// </summary>
    public class UserTotalResult
    {
        public long userId;             // 유저 아이디
        public string userNickname;     // 유저 닉네임
        public GAME_RESULT result;      // 승패 결과 NORMAL, WIN, LOSE값이 대입 된다.
        public float usedTime;          // 소요시간
        public long totalPoint;         // 총 점수
        public int score;               // 정답수
        public bool isLevelUp;          // 레벨업 여부
        public int userLevel;           // 유저 레벨
        public string userGrade;        // 유저 계급
        public int iconCount;           // 유저 아이콘 카운트
        public long userExp;            // 유저 경험치
        public long prevMaxUserExp;     // 유저 이전 최대 경험치
        public long maxUserExp;         // 유저 다음 최대 경험치
        public long totalExp;           // 총 획득 할 경험치
        public long expWin;             // 승리로 획득할 경험치
        public long expCharacter;       // 캐릭터로 획득할 경험치
        public long totalGold;          // 총 획득 할 골드
        public long goldWin;            // 승리로 획득 할 골드
        public long goldCharacter;      // 캐릭터로 획득할 골드
        public int combo;               // 연승 횟수
    }
}
