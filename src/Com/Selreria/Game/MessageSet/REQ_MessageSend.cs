/*
 * Request sending text content to another user, who is named by both id and nickname. The
 * constructor presets the sender's id and selects POST.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_MessageSend : REQ_BaseMessage
    {
        public REQ_MessageSend()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }

        public long targetUserId;
        public string targetNickName;
        public string content;
    }
}
