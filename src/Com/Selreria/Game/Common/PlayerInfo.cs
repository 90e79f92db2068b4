/*
 * Holds one player's profile as static fields shared app-wide, with Clear putting most of them
 * back to defaults.
 */
using Com.Selreria.Game.MessageSet;
using UnityEngine;

namespace Com.Selreria.Game.Common {
    //========================================================================
    // 자신의 상세 정보를 저장해두는 곳
    //========================================================================
	public class PlayerInfo {
        // 서버로부터 수신한 플레이어 기본 정보
		public static long userId = 0;
		public static string userNickname;
		public static long userGold;
		public static int userLevel;
		public static string userGrade;
        public static int iconCount;
        public static UserCharacter userCharacter;
        public static long totalPoint;
        public static bool Is_AnswerQuiz;
        public static int bingoCount;

		// member functions
        public static void Clear() {
			// Sets id, gold, level, total point and bingo count to 0, nickname to empty, character
			// to null and the answer flag to false; userGrade and iconCount keep their values.
			userId = 0;
			userNickname = string.Empty;
			userGold = 0;
			userLevel = 0;
            userCharacter = null;
            totalPoint = 0;
            Is_AnswerQuiz = false;
            bingoCount = 0;
		}
    }
}
