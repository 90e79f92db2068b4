using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// Stage-list screen data. lastChapter and lastStage give the last stage played, and farChapter
    /// and farStage the furthest reached, so the two pairs can differ.
    /// </summary>
    public class RES_SingleStageList : RES_BaseMessage
    {
        public int           lastChapter;         // 마지막 진행 챕터

        public int           lastStage;           // 마지막 진행 스테이지

        public int           farChapter;          // 가장 멀리 진행한 챕터

        public int           farStage;            // 가장 멀리 진행한 스테이지

        /// <summary>
        /// The previous and next groups each describe one neighbouring user with character,
        /// nickname, level, grade and icon count.
        /// </summary>
        public UserCharacter previousCharacter;   // 이전 유저 캐릭터

        public string        previousNickname;    // 이전 유저 닉네임

        public int           previousLevel;       // 이전 유저 레벨

        public string        previousGrade;       // 이전 유저 계급

        public int           previcousIconCount;  // 이전 유저 아이콘 카운트
        
        public UserCharacter nextCharacter;       // 다음 유저 캐릭터

        public string        nextNickname;        // 다음 유저 닉네임

        public int           nextLevel;           // 다음 유저 레벨

        public string        nextGrade;           // 다음 유저 계급

        public int           nextIconCount;     // 다음 유저 아이콘

        public List<SingleChapter>  chapterInfos;       // 스테이지 정보들
        
        /// <summary>
        /// Five separate flags, one per stage type in the notes, rather than a list.
        /// </summary>
        public bool          isStage1Ad;          // 1단계 주사위형 광고유무
        
        public bool          isStage2Ad;          // 2단계 룰렛형 광고유무
        
        public bool          isStage3Ad;          // 3단계 일반 주사위형 광고유무
        
        public bool          isStage4Ad;          // 4단계 카드형 광고유무

        public bool          isStage5Ad;          // 5단계 일반 룰렛형 광고유무
        
        public bool          isReview;            // 리뷰 유무
        
        public bool          isTutorial;          // 튜토리얼 유무
    }

    /// <summary>
    /// One entry per chapter in chapterInfos; stageInfo holds its stages.
    /// </summary>
    public class SingleChapter
    {
        public int        chapterNumber;  // 챕터 번호

        public string     chapterName;    // 챕터 이름

        public int        chapterStar;    // 챕터의 모든 스테이지 획득한 별 총합

        public List<SingleStage> stageInfo;      // 스테이지 정보들
    }

    /// <summary>
    /// One stage. limitLevel, limitGrade and limitIconCount are the unlock conditions, and
    /// limitStar counts wrong answers, not a star cap.
    /// </summary>
    public class SingleStage
    {
        public int    stageNumber;             // 스테이지 번호

        public string category;                // 카테고리 이름 (카테고리 이름 + 초성 조합)

        public bool   isClear;                 // 스테이지 클리어 여부

        public int    acquiredStar;            // 획득한 별 갯수

        public int    limitStar;               // 잘못푼 문제 수(제한 별)

        public int    limitLevel;              // 스테이지 해금 조건 레벨

        public string limitGrade;              // 스테이지 해금 조건 계급

        public int    limitIconCount;        // 스테이지 해금 조건 아이콘 카운트
    }
}
