using Com.Selreria.Game.MessageSet;
using System;
using System.Collections.Generic;

namespace Com.Selreria.Game.Common
{
    public partial class UserInfo
    {
        /// <summary>
        /// 사용자 정보
        /// </summary>
        public static string userAuthchannel { get; set; } //인증토큰 구분(SIGNAL - 싱글, SNS - 페이스북, GOOGLE - 구글)
        public static string userSnsId { get; set; } //소셜공급자가 제공한 사용자 ID
        public static string userSnsNickname { get; set; } //소셜공급자가 제공한 사용자 닉네임
        public static string userSnsPicture { get; set; } //소셜공급자가 제공한 사용자 프사 URL
        public static string userEmail { get; set; } //사용자 이메일
        public static string userReferral { get; set; } //추천인이 지정된 경우 추천인 사용자 ID
        public static string userType { get; set; } //회원 종류
        public static DateTime? userBirth { get; set; } //사용자 생년월일
        public static string userSex { get; set; } //사용자 성별
        public static int userVitaminIncCycle { get; set; } //사용자 비타민 회복 소요시간(분)
        public static string userPicture { get; set; } //사용자 이미지
        public static string userQuizSelected { get; set; } //사용자 퀴즈 선택 여부
        public static string userStatus { get; set; } //사용자 상태
        public static List<LevelGrade> LevelGradeList { get; set; } //레벨, 등급 리스트

        /// <summary>
        /// Strings are reset to empty rather than null and counters to 0, so a cleared user reads
        /// as level 0 with nothing owned. userBirth and LevelGradeList keep their values here.
        /// </summary>
        public static void ClearInfo()
        {
            userAuthchannel = string.Empty;
            userSnsId = string.Empty;
            userSnsNickname = string.Empty;
            userSnsPicture = string.Empty;
            userEmail = string.Empty;
            userReferral = string.Empty;
            userType = string.Empty;
            userNickname = string.Empty;
            userSex = string.Empty;
            userGrade = string.Empty;
            userPicture = string.Empty;
            userQuizSelected = string.Empty;
            userStatus = string.Empty;
            // userLevel, userNickname, userGrade and the currency fields are also reset here, so
            // this clear covers more than this file declares.
            userLevel = 0;
            iconCount = 0;
            userGem = 0;
            userGold = 0;
            userVitamin = 0;
            userVitaminMax = 0;
            userVitaminIncCycle = 0;
            userQuizPoint = 0;
        }
    }
}
