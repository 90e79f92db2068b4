/*
 * Response whose only added field is a result string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_SetDeviceId : RES_BaseMessage
    {
        public string result;
    }
}
