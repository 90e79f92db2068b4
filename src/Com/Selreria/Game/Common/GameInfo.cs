/*
 * Keeps game-session values in static fields, so every scene and agent shares one copy without an
 * instance, and values last until code overwrites them. In the single-player round, the agent
 * clears the quiz lists and the point and time totals at round start. It then raises
 * currentQuizCount for each shown quiz and adds used time and per-quiz results as answers arrive.
 * For the next quiz it reads chapterNumber, stageNumber and the joined quizIdList. Both methods
 * work only on quizIdList.
 */
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;
using UnityEngine;

namespace Com.Selreria.Game.Common {
    //========================================================================
    // 앱의 상태를 저장 관리해주는 곳.
    //========================================================================
	public class GameInfo {
        //============================================
        //운영툴 배너와 싱글게임을 위한 값
        //============================================
        public static int chapterNumber = 1;  // 챕터번호 (홈의 배너 눌렀을 때 가져오는 값)
        public static int stageNumber = 1;  // 스테이지번호 (홈의 배너 눌렀을 때 가져오는 값)
        public static bool isCancelRequestRematch = false; //싱글게임에서 이용되는 변수. 싱글 리턴 로비 버튼 클릭하면 true, 재도전 버튼 클릭하면 false
        public static bool useItem = false;
        //============================================

        public static string gameSocketUrl = string.Empty;

        public static int serverId = 0;

        public static GAME_TYPE gameType = GAME_TYPE.None;

        public static string category = string.Empty;
        /// <summary>
        /// Starts at long.MinValue rather than zero; the single-player agent copies it into each
        /// answer request as the quiz being answered.
        /// </summary>
        public static long quizId = long.MinValue;

		public static string roomId { //방번호
            get { return _roomId; }
            set { _roomId = value; }
        }

        private static string _roomId;
        
        public static long quizGroupId = long.MinValue;
        
        /// <summary>
        /// Cleared at the start of each single-player round; GetQuizIdList turns it into the
        /// comma-separated text built for the next-quiz request.
        /// </summary>
        public static List<long> quizIdList = new List<long>();
        public static List<string> exampleList = new List<string>();
        
        //------------------------------
        public static int usedVitamin;
        //------------------------------

        public static int totalQuizCount;
        public static int currentQuizCount;
        public static long totalPlayTime;
        public static long playTime;
        public static string quiz;
        /// <summary>
        /// Gets one SingleQuizInfo per answered quiz, and the final result request posts the whole
        /// list, so it is cleared at round start.
        /// </summary>
        public static List<SingleQuizInfo> quizInfoList = new List<SingleQuizInfo>();

        public static List<Category> categoryList = new List<Category>();
        public static string quizCategory;

        /// <summary>
        /// Star thresholds from the round-start response; the gauge places each star at its
        /// threshold's share of maxStarPoint.
        /// </summary>
        public static long maxStarPoint;
        public static long firstStarPoint;
        public static long secondStarPoint;
        public static long thirdStarPoint;

        public static float totalUsedTime = 0;
        public static long totalPoint = 0;
        public static int scoreCount = 0;
        public static long getPoint = 0;
        public static int retryCount = 0;
        public static int retryVitamin = 0;
        public static int retryGold = 0;
        public static int bingoCount = 0;

        public static int selectCategoryIndex = -1;
        public static string myChoiceCategory = string.Empty;
        public static string userChoiceCategory = string.Empty;

        public static bool IS_InviteGo = false;
        public static bool IS_InviteUser = false;
        public static bool IS_CategoryTime = false;
        public static bool IS_CurtainAnimationTime = false;

        public static bool Is_Task_End = false;           // Achievement_Data: 업적 과제 완료
        public static bool Is_WordBook_Task_End = false;  // WordBook_Data: 단어장 과제 완료

        public static bool IS_Playing = false;
        public static bool IS_Waiting = true;
        public static bool IS_Ready = true;
        public static bool IS_Join = false;

        public static GAME_STATE GameState = GAME_STATE.IDLE;

        // 초대 하고 있는가
        public static bool IS_Inviting = false;
        // 초대된 친구 ID 리스트
        public static List<long> InvitingFriendIdList = new List<long>();

        public static CATEGORY SelectCategory = CATEGORY.EDU;
        public static LANGUAGE SelectLanguage = LANGUAGE.Tagalog;

        /// <summary>
        /// Joins quizIdList in order with commas and no spaces, e.g. [12, 34, 56] gives "12,34,56";
        /// only the first element skips the leading comma.
        /// </summary>
        public static string GetQuizIdList() {
            string quizIdListStr = string.Empty;

            for(int i = 0; i < quizIdList.Count; i++)
            {
                if (i != 0)
                {
                    quizIdListStr += "," + quizIdList[i].ToString();
                }
                else
                {
                    quizIdListStr += quizIdList[i].ToString();
                }
            }

            return quizIdListStr;
        }

        /// <summary>
        /// Removes the first entry equal to quizGroupId, wherever it sits in the list, rather than
        /// the final element; when quizGroupId is absent nothing changes.
        /// </summary>
        public static void RemoveLastQuizId()
        {
            if (quizIdList.Contains(quizGroupId))
            {
                quizIdList.Remove(quizGroupId);
            }
        }
    }
}
