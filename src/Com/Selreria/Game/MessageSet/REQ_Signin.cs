/*
 * POST sign-in request sending the social id and token, client version, client and social platform
 * enums and device id. Unlike REQ_FacebookSignin, it neither presets userId nor carries a
 * nickname.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_Signin : REQ_BaseMessage
    {
        public REQ_Signin()
        {
            HTTPMethod = HTTPMethods.Post;
        }

        public string socialId;
        public string socialToken;
        public string clientVersion;
        public CLIENT_PLATFORM clientPlatform;
        public SOCIAL_PLATFORM socialPlatform;
        public string deviceId;

    }
}
