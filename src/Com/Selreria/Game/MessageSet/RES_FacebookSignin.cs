/*
 * Sign-in response delivering the nickname and gender, the equipped UserCharacter, the four
 * setting toggles and language, and an access and refresh token pair. It also carries remainTime
 * as a string, an isGender flag and a result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// 페이스북 로그인 응답 메시지
    /// </summary>
    public class RES_FacebookSignin : RES_BaseMessage
    {
        public string userNickname;
        public string userGender;
        public UserCharacter userCharacter;
        public bool isFX;
        public bool isBGM;
        public bool isPush;
        public bool isInvite;
        public string userLanguage;

        public string accessToken;
        public string refreshToken;
        public string remainTime;
        public bool isGender;
        public string result;
    }
}
