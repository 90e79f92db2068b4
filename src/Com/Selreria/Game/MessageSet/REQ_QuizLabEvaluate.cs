/*
 * GET request selecting a category and a language, both plain strings. The constructor copies the
 * current user's id.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_QuizLabEvaluate : REQ_BaseMessage
    {
        public REQ_QuizLabEvaluate()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
        }

        public string category;

        public string language;
    }
}
