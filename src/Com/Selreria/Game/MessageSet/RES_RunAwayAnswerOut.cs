/*
 * Two types that each add only a room id to RES_BaseMessage.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RunAwayAnswerOut : RES_BaseMessage
    {
        public string roomId;             // 방 아이디
    }
    
    public class RES_RunAwayAnswerOut : RES_BaseMessage
    {
        public string roomId;             // 방 아이디
    }
}
