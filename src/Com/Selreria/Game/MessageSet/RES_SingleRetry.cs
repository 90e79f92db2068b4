namespace Com.Selreria.Game.MessageSet
{
    public class RES_SingleRetry : RES_BaseMessage
    {
        public int chapterNumber;      // 챕터번호

        public int stageNumber;        // 스테이지번호

        public int userVitamin;        // 비타민

        /// <summary>
        /// A string, not an enum; nothing here limits it to the two listed values.
        /// </summary>
        public string result;          // 재도전 가능 여부(success-재도전 성공, vitamin-재도전시 비타민 구매 필요)
    }
}
