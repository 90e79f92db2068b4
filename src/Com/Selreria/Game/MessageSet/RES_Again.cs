using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_Again : RES_Socket_BaseMessage
    {
        public RETRY_TYPE retryType;  // 계속하기, 다시하기
        public GAME_TYPE gameType;    // 게임 타입
        /// <summary>
        /// Received as a string, while RES_RunAwayRoomIn.endDate is a long.
        /// </summary>
        public string endDate;        // 만료 시간
    }
}
