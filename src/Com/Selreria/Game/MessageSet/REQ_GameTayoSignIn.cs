/*
 * Sign-in request built entirely from stored user data: the numeric user id converted to a string,
 * the nickname and a fixed gameCode literal, all sent by POST. The inherited userId field is not
 * set here.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_GameTayoSignIn : REQ_BaseMessage
    {
        public REQ_GameTayoSignIn()
        {
            gameId = UserInfo.userId.ToString();
            name = UserInfo.userNickname;
            gameCode = "YOUR_GAME_CODE";
            HTTPMethod = HTTPMethods.Post;
        }

        public string gameId;
        public string name;
        public string gameCode;
    }
}
