/*
 * Response whose only own field is a result string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_MessageDelete : RES_BaseMessage
    {
        public string result;
    }
}
