using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_SingleStageSelect : RES_BaseMessage
    {
        public string             category;     // 카테고리 정보

        public bool               isClear;      // 클리어 유무

        public int                starCount;    // 획득한 별 갯수

        public float              usedTime;     // 소요시간

        public int                scorePoint;   // 점수

        /// <summary>
        /// A string here, while vitamin counts elsewhere are ints.
        /// </summary>
        public string             vitamin;      // 회당 비타민소모되는 양

        public int                itemPrice;    // 아이템 구매 가격

        public List<SingleRanker> ranker;       // 랭커
    }

    /// <summary>
    /// One ranker; usedTime is a float and scorePoint an int, matching the fields above.
    /// </summary>
    public class SingleRanker
    {
        public long          userId;       // 유저아이디

        public string        nickname;     // 유저닉네임

        public UserCharacter userCharacter; // 유저캐릭터

        public float         usedTime;     // 소요시간

        public int           scorePoint;   // 점수
    }
}
