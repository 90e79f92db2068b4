/*
 * POST request with an isItem flag for a given chapter and stage number. The current user's id is
 * stamped in at construction.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_SingleStageItem : REQ_BaseMessage
    {
        public REQ_SingleStageItem()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }

        public bool isItem;
        public int chapterNumber;
        public int stageNumber;
    }
}
