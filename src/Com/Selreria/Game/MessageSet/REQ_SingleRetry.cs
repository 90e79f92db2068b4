/*
 * GET retry request copying user, chapter and stage from shared state at construction; isAd starts
 * false and stays so until the caller sets it.
 */
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_SingleRetry : REQ_BaseMessage
    {
        public int chapterNumber;     // 챕터번호

        public int stageNumber;      // 스테이지번호

        public bool isAd;         // 광고 보고 바로 시작 유무

        public REQ_SingleRetry()
        {
            HTTPMethod = HTTPMethods.Get;
            userId = UserInfo.userId;
            chapterNumber = GameInfo.chapterNumber;
            stageNumber = GameInfo.stageNumber;
            isAd = false;
        }
    }
}
