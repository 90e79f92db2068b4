/*
 * POST request submitting quiz text together with its CATEGORY, its LANGUAGE and a list of example
 * strings. The constructor creates exampleList empty, so callers can Add entries without a null
 * check.
 */
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_QuizLabSuggest : REQ_BaseMessage
    {
        public REQ_QuizLabSuggest()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
            exampleList = new List<string>();
        }
        

        public CATEGORY category;

        public LANGUAGE locale;

        public string quiz;

        public List<string> exampleList;

    }
}
