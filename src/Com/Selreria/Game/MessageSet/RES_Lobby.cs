/*
 * Lobby response gathering the user's level, grade, experience, equipped character, currencies and
 * vitamin recharge state. It also carries isNew flags for quests, achievements, gifts, events,
 * notes, friends and free characters, along with shop and offer timers. The file also defines
 * UserCharacter, which many responses in this namespace reference, and Ability, the row type
 * inside it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_Lobby : RES_BaseMessage
    {
        public int userLevel;
        public string userGrade;
        public int iconCount;
        public long userExp;
        public long userExpMax;
        public UserCharacter userCharacter;
        public long userGold;
        public long userGem;
        public long userQuizPoint;
        public int userVitamin;
        public int userVitaminMax;
        public int rechargeVitamin;
        /// <summary>
        /// Vitamin state comes as the current count, a cap, a recharge amount and a long remaining
        /// time; none of these is computed on this side.
        /// </summary>
        public long vitaminRemainTime;

        public bool isNewQuest;
        public bool isNewAchievement;
        public bool isNewGift;
        public bool isNewEvent;
        public bool isNewNote;
        public bool isNewSystemNote;
        public bool isNewFriend;
        public bool isNewFriendGiftSend;
        public bool isNewFreeCharacter;
        public long freeCharacterReaminTime;
        public bool isShopEvent;
        public long speacialOfferRemainTime;

        public string runAwayContent;
    }

    public class UserCharacter
    {
        public long characterId;
        public string characterTier;
        public string characterName;
        public int characterLevel;
        public int characterExp;
        public int characterExpMax;
        public int levelupExp;
        public int levelupPrice;
        public int sellPrice;
        public long getDate;
        /// <summary>
        /// Each Ability row pairs a long abilityValue with integer addValue and nextAddValue and a
        /// float valueStep.
        /// </summary>
        public List<Ability> abilityList;
        public bool isSelect;
        /// <summary>
        /// ListPrefab is a CharacterListPrefab component reference rather than message data, and it
        /// sits beside isSelect in the same object.
        /// </summary>
        public CharacterListPrefab ListPrefab;
    }

    public class Ability
    {
        public string ability;
        public long abilityValue;
        public int addValue;
        public int nextAddValue;
        public float valueStep;
    }

}
