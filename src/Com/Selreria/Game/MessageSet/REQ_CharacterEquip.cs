/*
 * Request naming one character by id. Its constructor fills in the current user's id and selects
 * POST.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;
namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_CharacterEquip : REQ_BaseMessage
    {
        public REQ_CharacterEquip()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }
        public long characterId;
    }
}
