/*
 * Carries the chosen nickname and gender as strings. The current user's id and POST are preset at
 * construction.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// 닉네임 변경 요청 메시지
    /// POST
    /// </summary>
    public class REQ_NickName : REQ_BaseMessage
    {
        public REQ_NickName()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }

        public string userNickname;
        public string userGender;
    }
}
