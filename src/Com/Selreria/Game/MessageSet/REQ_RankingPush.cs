/*
 * Request listing user ids plus a chapter and stage number; only the user id is set at
 * construction, and the list stays null until a caller assigns it.
 */
using BestHTTP;
using Com.Selreria.Game.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RankingPush : REQ_BaseMessage
    {
        public List<long> passUserId;          // 전송 랭커 유저아이디

        public int chapterNumber;              // 푸쉬시 챕터번호

        public int stageNumber;                // 푸쉬시 스테이지번호

        public REQ_RankingPush()
        {
            userId = UserInfo.userId;
        }
    }
}
