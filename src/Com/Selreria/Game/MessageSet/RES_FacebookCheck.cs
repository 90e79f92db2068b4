/*
 * Response with exactly the field set of RES_FacebookSignin: nickname, gender, equipped character,
 * four setting toggles, language, the token pair, remainTime as a string, isGender and a result.
 */
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_FacebookCheck : RES_BaseMessage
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
