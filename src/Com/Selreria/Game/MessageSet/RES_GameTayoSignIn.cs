/*
 * Response returning a gameTayoId string and a status string.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_GameTayoSignIn : RES_BaseMessage
    {
        public string gameTayoId;
        public string status;
    }
}
