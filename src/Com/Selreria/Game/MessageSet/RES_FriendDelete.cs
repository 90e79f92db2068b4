/*
 * Response carrying nothing beyond the inherited userId field.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_FriendDelete : RES_BaseMessage
    {
    }
}
