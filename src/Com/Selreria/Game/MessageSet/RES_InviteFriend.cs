namespace Com.Selreria.Game.MessageSet
{
    public class RES_InviteFriend : RES_BaseMessage
    {
        public string result;         // 초대 결과
        public string roomId;         // 방 아이디
        public string gameSocketUrl;  // 통신 서버 URL
        /// <summary>
        /// An int, the same type the REQ_Join(int) constructor takes.
        /// </summary>
        public int serverId;     // 서버 아이디
    }
}
