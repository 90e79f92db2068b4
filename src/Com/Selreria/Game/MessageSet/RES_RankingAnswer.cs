/*
 * Reply with one flag telling whether the submitted answer was right.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RankingAnswer : RES_BaseMessage
    {
        public bool isRight;   // 정답 여부
    }
}
