/*
 * GET request holding a locale string. The current user's id is copied from UserInfo when the
 * object is constructed.
 */
using UnityEngine;
using BestHTTP;
using Facebook.Unity;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_QuizLabCategory : REQ_BaseMessage
    {
        public REQ_QuizLabCategory()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }

        public string locale;
    }
}
