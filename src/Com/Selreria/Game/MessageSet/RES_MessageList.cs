/*
 * Response listing received messages, with a tutorial flag. Each Message holds a note id, the
 * sender's id, level, grade, icon count and nickname, a title and content, a UserCharacter, and
 * receiveDate and getDate as longs.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_MessageList : RES_BaseMessage
    {
        public List<Message> list;
        public bool isTutorial;
    }

    public class Message
    {
        public long noteId;
        public long senderId;
        public int senderLevel;
        public string userGrade;
        public int iconCount;
        public string senderNickname;
        public string title;
        public string content;
        public UserCharacter userCharacter;
        public long receiveDate;
        public long getDate;
    }
}
