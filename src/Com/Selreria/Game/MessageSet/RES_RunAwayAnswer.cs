using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// HTTP reply that carries its own roomId, unlike the socket replies, where roomId comes from
    /// the base type.
    /// </summary>
    public class RES_RunAwayAnswer : RES_BaseMessage
    {
        public string roomId;                             // 방 아이디
        public bool isRight;                              // 정답 여부
        public int moveStep;                              // 이동 칸
        public bool isFinish;                             // 게임 종료 여부
        public string result;                             // 도착 위치의 아이템(vitamin, isRunaway)
    }
}
