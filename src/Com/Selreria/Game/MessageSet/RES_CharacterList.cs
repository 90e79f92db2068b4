/*
 * Response describing the character roster: the equipped name, the buyRemain, buyType and buyValue
 * fields, the slot count and cap, a tutorial flag and the characters themselves. ExpMaxList rows
 * give the experience cap for each character name and level.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CharacterList : RES_BaseMessage
    {
        public string equipCharacter;
        public long buyRemain;
        public string buyType;
        public int buyValue;
        public int characterSlot;
        public int characterSlotMax;
        public List<ExpMaxList> equipExpMaxList;
        public List<UserCharacter> userCharacterList;
        public bool isTutorial;
    }

    public class ExpMaxList
    {
        public string characterName;
        public int characterLevel;
        public int characterExpMax;
    }
}
