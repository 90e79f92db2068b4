/*
 * Reply with one flag telling whether the submitted answer was right.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_EventAnswer : RES_BaseMessage
    {
        public bool isRight;   // 정답 여부
    }
}
