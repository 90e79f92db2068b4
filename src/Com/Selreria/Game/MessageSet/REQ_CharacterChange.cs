/*
 * Request carrying a character id and an integer action. The constructor presets the current
 * user's id and selects POST.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_CharacterChange : REQ_BaseMessage
    {

        public REQ_CharacterChange()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }

        public long characterId;
        public int action;
    }
}
