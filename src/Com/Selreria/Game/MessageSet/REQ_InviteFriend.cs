/*
 * PUT request naming a friend id to invite, with the game type taken from Helper.GetGameType and
 * the user from UserInfo at construction.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_InviteFriend : REQ_BaseMessage
    {
        public long friendId;         // 초대할 친구 아이디

        public GAME_TYPE gameType;

        public REQ_InviteFriend()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Put;
            gameType = Helper.GetGameType();
        }
    }
}
