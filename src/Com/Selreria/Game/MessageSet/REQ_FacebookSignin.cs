/*
 * Sign-in request sending the social id and token, client version, client and social platform
 * enums, device id and nickname. The constructor copies the stored user id from UserInfo and
 * selects POST, so a caller only fills in the credentials.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// 페이스북 로그인 요청 메시지
    /// POST
    /// </summary>
    public class REQ_FacebookSignin : REQ_BaseMessage
    {
        public REQ_FacebookSignin()
        {
            userId = Common.UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }
        public string socialId;
        public string socialToken;
        public string clientVersion;
        public CLIENT_PLATFORM clientPlatform;
        public SOCIAL_PLATFORM socialPlatform;
        public string deviceId;
        public string userNickname;
    }
}
