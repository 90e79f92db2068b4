/*
 * Base of most response messages in this namespace; it carries only the user id.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_BaseMessage
    {
        public long userId;
    }
}
