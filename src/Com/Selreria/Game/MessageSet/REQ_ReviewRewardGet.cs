/*
 * Request with one select string and no constructor, so the base-class defaults apply.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_ReviewRewardGet : REQ_BaseMessage
    {
        public string select;
    }
}
