namespace Com.Selreria.Game.MessageSet
{
    public class RES_Matching : RES_Socket_BaseMessage
    {
        public bool isMatching;      // 실시간 매칭 가능 여부
        public string gameSocketUrl;        // 통신 서버 URL
        public int serverId;     // 서버 아이디
        /// <summary>
        /// A string here, while the requests send gameType as GAME_TYPE.
        /// </summary>
        public string gameType;   // 게임 타입
    }
}
