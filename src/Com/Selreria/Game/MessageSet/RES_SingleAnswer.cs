namespace Com.Selreria.Game.MessageSet
{
    public class RES_SingleAnswer : RES_BaseMessage
    {
        public bool isRight;     // 정답 여부
        /// <summary>
        /// A long, the same type as SingleQuizInfo.getPoint.
        /// </summary>
        public long getPoint;    // 한문제당 획득한 점수
    }
}
