/*
 * Response listing MessageSystem notes, each with a note id, image URL, title, content and a long
 * getDate.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_MessageSystemList : RES_BaseMessage
    {
        public List<MessageSystem> list;
    }

    public class MessageSystem
    {
        public long noteId;
        public string imageUrl;
        public string title;
        public string content;
        public long getDate;
    }
}
