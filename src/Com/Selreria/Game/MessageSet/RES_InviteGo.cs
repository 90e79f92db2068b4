namespace Com.Selreria.Game.MessageSet
{
    public class RES_InviteGo : RES_Socket_BaseMessage
    {
        public long sendUserId;          // 전송 유저아이디
        /// <summary>
        /// Carries only a socket URL; unlike RES_InviteSend, no serverId is included.
        /// </summary>
        public string gameSocketUrl;     // 통신 서버 URL
    }
}
