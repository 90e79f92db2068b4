/*
 * POST matching request whose constructor fills the user, the game type from Helper.GetGameType
 * and a fixed request type string.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RequestMatching : REQ_BaseMessage
    {
        public GAME_TYPE gameType;        // 게임 타입

        public string requestType;        // 요청 타입

        /// <summary>
        /// Starts null and stays so unless the caller assigns the invited user ids.
        /// </summary>
        public List<long> inviteUserId;   // 초대친구 아이디 리스트

        public REQ_RequestMatching()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
            gameType = Helper.GetGameType();
            requestType = "REQ";
        }
    }
}
