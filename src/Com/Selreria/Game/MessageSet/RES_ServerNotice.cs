/*
 * Notice with a description and a notification type; unlike the other responses it extends
 * RES_Socket_BaseMessage.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_ServerNotice : RES_Socket_BaseMessage
    {
        public string description;
        public string notificationType;
    }
}
