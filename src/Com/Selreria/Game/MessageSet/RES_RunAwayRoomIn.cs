using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Room state on entry. endDate is a long here, while RES_Again.endDate is a string. targetId,
    /// targetNickname and targetStep describe the opponent apart from userList.
    /// </summary>
    public class RES_RunAwayRoomIn : RES_BaseMessage
    {
        public string roomId;                             // 방 아이디
        public string result;                             // result(solo, together, battle)
        public long endDate;                              // 게임 종료시간
        public int playTime;                              // 게임 플레이 시간
        public List<RunAwayUser> userList;                // 유저리스트
        public List<RunAwayStepList> stepList;            // 5칸, 10칸 도착시 지급되는 보상
        public bool isMyTurn;                             // 나의 턴
        public long targetId;                             // 대전 상대 유저아이디
        public string targetNickname;                     // 대전 상대 유저닉네임
        public string characterName;                      // 캐릭터 이름
        public int userStep;                              // 유저 스텝
        public int targetStep;                            // 대전 상대 스텝
    }

    /// <summary>
    /// One entry per player in userList; isTurn marks whose turn it is.
    /// </summary>
    public class RunAwayUser
    {
        public long userId;                               // 유저 아이디
        public string nickname;                           // 유저 닉네임
        public bool isTurn;                               // 유저의 턴 여부
        public string userGrade;                          // 유저 계급
        public int iconCount;                             // 아달신
        public string characterName;                      // 캐릭터 이름
        public int step;                                  // 유저 step
    }

    /// <summary>
    /// Reward at one cell: rewardType is a string and rewardValue an int amount.
    /// </summary>
    public class RunAwayStepList
    {
        public int step;                                  // 도착 칸
        public string rewardType;                         // 도착 보상
        public int rewardValue;                           // 도착 보상 밸류
    }
}
