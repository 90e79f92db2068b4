/*
 * Socket reply with no fields beyond the shared socket response ones.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CancelMatching : RES_Socket_BaseMessage
    {
    }
}
