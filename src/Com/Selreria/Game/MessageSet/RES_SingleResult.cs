using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Single-play result. result is a string, so the values in its note are not enforced here.
    /// passList is only meant to be filled when isPass is true.
    /// </summary>
    public class RES_SingleResult : RES_BaseMessage
    {
        public bool isRight;                        // 정답 여부
        public long getPoint;                       // 획득 예정 포인트
        public string result;                       // 게임 결과 ready-게임시작, clear-클리어(별 3개), fail-실패, gameover-게임오버(실패 횟수 총합이 두개 이상)
        public bool isNextStageOpen;                // 다음 스테이지 오픈 여부
        public int starCount;                       // 클리어한 별갯수
        public long usedTime;                       // 게임 소요 시간
        public int scoreCount;                      // 정답 개수
        public long totalPoint;                     // 총 점수
        public bool isLevelUp;                      // 레벨업 여부
        public int userLevel;                       // 유저 레벨
        public string userGrade;                    // 유저 계급
        public int iconCount;                       // 유저 아이콘 카운트
        /// <summary>
        /// An int here, while maxUserExp and prevMaxUserExp are longs; mixed arithmetic widens to
        /// long.
        /// </summary>
        public int userExp;                         // 유저 경험치
        public long maxUserExp;                     // 유저 최대 경험치
        public long prevMaxUserExp;                 // 유저 이전 최대 경험치
        public long totalExp;                       // 총 획득 할 경험치
        public int expX2Item;                       // 경험치 2배 아이템 사용으로 추가 획득 할 경험치
        public int expCharacter;                    // 캐릭터로 획득할 경험치
        public long userGold;                       // 유저있는 골드
        public long goldTotal;                      // 총 획득 할 골드
        public long goldCharacter;                  // 캐릭터로 획득할 골드
        public int retryVitamin;                  // 재도전시 필요 비타민
        public int retryAdCount;                  // 재도전시 필요 광고 횟수
        /// <summary>
        /// rankList uses Rank, while passList uses PassRank, which adds level, grade, icon count
        /// and rank.
        /// </summary>
        public List<Rank> rankList;                 // 게임 후 바로 보유중인 랭킹리스트
        public bool isPass;                         // 이전 유저 추월 여부
        /// <summary>
        /// A list of longs, the same type REQ_RankingPush.passUserId takes.
        /// </summary>
        public List<long> passUserId;               // 이전 유저 추월 시 이전 유저 아이디
        public int combo;                           // 연승 횟수
        public List<PassRank> passList;             // isPass == true인 경우에만 추월한 유저목록
    }

    public class Rank
    {
        public long userId;                    // 유저 아이디

        public string nickName;                // 유저 닉네임

        public long scorePoint;                // 유저 스코어

        public UserCharacter userCharacter;   // 캐릭터
    }

    public class PassRank
    {
        public long userId;                   // 유저 아이디

        public string nickName;               // 유저 닉네임

        public long userLevel;                // 유저레벨

        public string userGrade;              // 유저계급

        public int iconCount;                 // 아이콘 갯수

        public int rank;                      // 유저 ranking

        public long scorePoint;               // 유저 스코어

        public UserCharacter userCharacter;  // 캐릭터
    }

    /// <summary>
    /// Per-quiz entry, the element type of REQ_SingleResult.quizInfoList. answer and usedTime sit
    /// beside isRight and getPoint for the same quiz.
    /// </summary>
    public class SingleQuizInfo
    {
        public long quizId;        // 퀴즈아이디

        public int answer;         // 정답

        public float usedTime;     // 한문제당 푸는데 걸렸던 시간

        public bool isRight;       // 정답 여부

        public long getPoint;      // 한문제당 획득한 점수
    }
}
