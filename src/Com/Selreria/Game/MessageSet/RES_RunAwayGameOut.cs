/*
 * POST request copying the room id from GameInfo at construction, and a reply type that carries a
 * room id back.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RunAwayGameOut : REQ_BaseMessage
    {
        public REQ_RunAwayGameOut()
        {
            roomId = GameInfo.roomId;
            HTTPMethod = HTTPMethods.Post;
        }
    }
    
    public class RES_RunAwayGameOut : RES_BaseMessage
    {
        public string roomId;             // 방 아이디
    }
}
