/*
 * Response type with no fields of its own.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RequestFriendCancel : RES_BaseMessage
    {
    }
}
