/*
 * Profile response with the user's identity, currencies, vitamin cap and equipped character, five
 * per-category counts as longs, and versus and bingo totals with win and draw counts. It also
 * carries a friendType, a facoriteCategory string and a tutorial flag.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_Profile : RES_BaseMessage
    {
        public string userNickname;
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public long userGem;
        public long userGold;
        public int userVitamin;
        public int userVitaminMax;

        public UserCharacter userCharacter;
        #region GameRecord
        /// <summary>
        /// These five counts use the same three-letter codes as the fields of RES_QuizLabCategory.
        /// </summary>
        public long eduCount;
        public long entCount;
        public long gnkCount;
        public long socCount;
        public long spoCount;

        public int vsTotalCount;
        public int vsWinCount;
        public int vsDrawCount;

        public int bingoTotalCount;
        public int bingoWinCount;
        public int bingoDrawCount;
        #endregion
        public string friendType;
        public string facoriteCategory;
        public bool isTutorial;
    }
}
