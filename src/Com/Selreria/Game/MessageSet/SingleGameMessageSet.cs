/*
 * Request and response pair for starting a single-game stage. REQ_SingleStart copies the user id,
 * chapter and stage from the static UserInfo and GameInfo when it is constructed and uses GET, so
 * GameInfo must already be set at that point. RES_SingleStart carries the star-point thresholds
 * and the quizzes keyed by string.
 */
using System.Collections.Generic;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
	public class REQ_SingleStart : REQ_BaseMessage
	{
        public int chapterNumber;
        public int stageNumber;

		public REQ_SingleStart()
		{
			userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Get;
			chapterNumber = GameInfo.chapterNumber;
			stageNumber = GameInfo.stageNumber;
		}
	}

	public class RES_SingleStart : RES_BaseMessage
	{
		public long maxStarPoint;
        public long firstStarPoint;
        public long secondStarPoint;
        public long thirdStarPoint;
        public Dictionary<string, QuizInfo> quizList;
	}

}
