/*
 * Response type adding nothing to the inherited userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RequestFriendSelect : RES_BaseMessage
    {
    }
}
