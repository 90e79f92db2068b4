/*
 * Response listing sent messages, with a tutorial flag. Each MessageSend mirrors Message but names
 * the receiver instead of the sender and keeps a single sendDate.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_MessageSendList : RES_BaseMessage
    {
        public List<MessageSend> list;
        public bool isTutorial;
    }

    public class MessageSend
    {
        public long noteId;
        public long receiverId;
        public int receiverLevel;
        public string userGrade;
        public int iconCount;
        public string receiverNickname;
        public string title;
        public string content;
        public UserCharacter userCharacter;
        public long sendDate;
    }
}
