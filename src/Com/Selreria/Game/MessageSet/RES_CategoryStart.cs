
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CategoryStart : RES_Socket_BaseMessage
    {
        /// <summary>
        /// Held as a long, while RES_Join.playTime is an int.
        /// </summary>
        public long waitTime;               // 응답 대기 시간(게임 시작 남은 시간)
    }
}
