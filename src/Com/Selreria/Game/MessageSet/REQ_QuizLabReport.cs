/*
 * POST request reporting one quiz by its id together with a REPORT enum value. The constructor
 * presets the current user's id.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_QuizLabReport : REQ_BaseMessage
    {
        public REQ_QuizLabReport()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }
        public long quizId;

        public REPORT report;
    }
}
