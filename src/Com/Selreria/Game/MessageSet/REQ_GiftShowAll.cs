/*
 * Request with no fields of its own; the constructor only selects POST.
 */
using UnityEngine;
using BestHTTP;


namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_GiftShowAll : REQ_BaseMessage
    {
        public REQ_GiftShowAll()
        {
            HTTPMethod = HTTPMethods.Post;
        }
    }
}
