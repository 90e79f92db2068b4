namespace Com.Selreria.Game.MessageSet
{
    public class RES_VitaminCheck : RES_BaseMessage
    {
        public int userVitamin;     // 유저비타민
        public int userVitaminMax;     // 유저비타민 맥스
        /// <summary>
        /// A long, while the vitamin counts beside it are ints.
        /// </summary>
        public long vitaminRemainTime;     // 비타민 잔여시간
    }
}
