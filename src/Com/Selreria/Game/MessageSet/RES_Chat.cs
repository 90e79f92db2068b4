/*
 * Socket reply carrying a chat type on top of the shared response fields.
 */
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_Chat : RES_Socket_BaseMessage
    {
        public CHAT_TYPE chatType;          // 채팅 타입
        
    }
}
