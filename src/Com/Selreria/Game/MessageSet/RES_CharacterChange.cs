/*
 * Empty response type; only the inherited userId can be read from it.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_CharacterChange : RES_BaseMessage
    {

    }
}
