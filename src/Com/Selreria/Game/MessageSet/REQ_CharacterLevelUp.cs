/*
 * Request holding a list of long ids. Only POST is preset, so userId stays 0 until it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_CharacterLevelUp : REQ_BaseMessage
    {
        public REQ_CharacterLevelUp()
        {
            HTTPMethod = HTTPMethods.Post;
        }
        public List<long> list;
    }
}
