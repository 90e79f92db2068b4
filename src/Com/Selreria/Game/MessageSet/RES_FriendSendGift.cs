/*
 * Response holding only a result string besides userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_FriendSendGift : RES_BaseMessage
    {
        public string result;
    }
}
