/*
 * Response with the bought UserCharacter, its buy type, updated gem, gold and vitamin totals, a
 * result string, and the again, againType and againValue fields.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_CharacterBuy : RES_BaseMessage
    {
        public string buyType;
        public UserCharacter userCharacter;
        public long userGem;
        public long userGold;
        public int userVitamin;

        public bool again;
        public string againType;
        public int againValue;

        public string result;
    }
}
