/*
 * Response returning a list of social ids and a result string.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_FacebookInviteReward : RES_BaseMessage
    {
        public List<string> socialIdList;
        public string result;
    }
}
