/*
 * Response carrying just a result string beyond userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_NoteSend : RES_BaseMessage
    {
        public string result;
    }
}
