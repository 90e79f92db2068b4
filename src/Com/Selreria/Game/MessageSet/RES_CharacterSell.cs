/*
 * Response with the remaining characters, the slot count and cap, the equipped name, new currency
 * totals, the gold gained in sellGold, and a result.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CharacterSell : RES_BaseMessage
    {
        public string equipCharacter;
        public int characterSlot;
        public int characterSlotMax;
        public List<UserCharacter> userCharacterList;

        public long userGold;
        public long userGem;
        public int userVitamin;
        public long sellGold;
        public string result;
    }
}
