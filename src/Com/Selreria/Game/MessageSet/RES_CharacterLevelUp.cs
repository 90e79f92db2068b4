/*
 * Response carrying the equipped character name, the slot count and its cap, the full
 * UserCharacter list, and AbilityUp rows. Each AbilityUp row holds an ability name, level, long
 * value and float step. It also carries new gold, gem and vitamin totals and a result.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CharacterLevelUp : RES_BaseMessage
    {
        public string equipCharacter;
        public int characterSlot;
        public int characterSlotMax;
        public List<UserCharacter> userCharacterList;
        public List<AbilityUp> abilityUpList;

        public long userGold;
        public long userGem;
        public int userVitamin;
        public string result;
    }
    public class AbilityUp
    {
        public string ability;
        public int abilityLevel;
        public long abilityValue;
        public float valueStep;
    }
}
