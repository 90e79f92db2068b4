using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Run-away final results. result is the overall outcome string, and resultList holds one entry
    /// per player.
    /// </summary>
    public class RES_RunAwayResult : RES_BaseMessage
    {
        public string roomId;                               // 방 아이디
        public string result;                               // 여러명일 경우(WIN, LOSE), 1vs1일 경우(WIN, LOSE, SAME)
        public List<RunAwayResultList> resultList;          // 게임 결과 리스트
    }
    
    /// <summary>
    /// Per-player result; each instance is one user despite the name. isWin is a bool here, while
    /// the overall result is a string. step is an int, and gold and experience values are longs.
    /// </summary>
    public class RunAwayResultList
    {
        public long userId;                                 // 유저 아이디
        public string nickname;                             // 유저 닉네임
        public string characterName;                        // 캐릭터 이름
        public int step;                                    // 유저 step
        public bool isWin;                                  // 유저의 승패 확인
        public bool isLevelUp;                              // 레벨업 여부
        public int userLevel;                               // 유저 레벨
        public string userGrade;                            // 유저 계급
        public int iconCount;                               // 아이콘 카운트
        public long userGold;                               // 유저 골드
        public long userExp;                                // 유저 경험치
        public long maxUserExp;                             // 유저 최대 경험치
        public long prevMaxUserExp;                         // 이전 유저 최대 경험치
        public long totalExp;                               // 총 획득 할 경험치
        public long expWin;                                 // 승리로 획득할 경험치
        public long expCharacter;                           // 캐릭터로 획득할 경험치
        public long totalGold;                              // 총 획득 할 골드
        public long goldWin;                                // 승리로 획득할 골드
        public long goldCharacter;                          // 캐릭터로 획득할 골드
    }
}
