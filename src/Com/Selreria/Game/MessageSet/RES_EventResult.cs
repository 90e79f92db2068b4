namespace Com.Selreria.Game.MessageSet
{
    public class RES_EventResult : RES_BaseMessage
    {
        /// <summary>
        /// A long here, while REQ_EventResult sends usedTime as a float.
        /// </summary>
        public long usedTime;         // 게임 소요 시간
        public int scoreCount;        // 정답 개수
        public long goldTotal;        // 총 보상 골드
        public long goldCharacter;    // 아이돌 보상 골드
        public int retryCount;      // 재도전 횟수
    }
}
