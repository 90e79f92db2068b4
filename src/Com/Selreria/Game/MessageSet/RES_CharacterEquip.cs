/*
 * Response with no fields beyond the inherited userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_CharacterEquip : RES_BaseMessage
    {

    }
}
