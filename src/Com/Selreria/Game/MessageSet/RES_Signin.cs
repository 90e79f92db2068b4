/*
 * Sign-in response like RES_FacebookSignin but without userCharacter and result, and with an added
 * webSocketUrl string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_Signin : RES_BaseMessage
    {
        public string userNickname;
        public string userGender;
        public bool isFX;
        public bool isBGM;
        public bool isPush;
        public bool isInvite;
        public string userLanguage;

        public string accessToken;
        public string refreshToken;
        public string remainTime;
        public bool isGender;
        public string webSocketUrl;
    }
}
