/*
 * Reply carrying the push outcome as a single result string.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RankingPush : RES_BaseMessage
    {
        public string result;         // 푸쉬 결과
    }
}
