/*
 * Request carrying a list of long ids. The constructor sets POST and leaves userId at its default
 * of 0.
 */
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_CharacterSell : REQ_BaseMessage
    {
        public REQ_CharacterSell()
        {
            HTTPMethod = HTTPMethods.Post;
        }
        public List<long> list;
    }
}
