/*
 * GET request carrying only a locale string. The constructor fills in the current user's id.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_QuizLab : REQ_BaseMessage
    {
        public REQ_QuizLab()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }
        public string locale;
    }
}
