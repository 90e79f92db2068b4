/*
 * Response giving buyRemain, a buy type string and an integer buy value.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CharacterAddOpen : RES_BaseMessage
    {
        public long buyRemain;
        public string buyType;
        public int buyValue;
    }
}
