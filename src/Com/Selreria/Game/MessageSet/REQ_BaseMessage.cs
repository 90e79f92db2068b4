/*
 * Common fields that every request message inherits: the sender's id, room, request date and the
 * HTTP method used to send it.
 */
using UnityEngine;
using BestHTTP;
namespace Com.Selreria.Game.MessageSet
{
    public class REQ_BaseMessage
    {
        public long userId;
        public string roomId;
        public string requestDate;
        public HTTPMethods HTTPMethod;
    }
}
