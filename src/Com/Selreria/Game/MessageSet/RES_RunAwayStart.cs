/*
 * Socket reply with no fields beyond the shared socket response ones.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RunAwayStart : RES_Socket_BaseMessage
    {
    }
}
