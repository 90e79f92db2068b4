/*
 * Response with one result string besides the inherited userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_QuizLabSuggest : RES_BaseMessage
    {
        public string result;
    }
}
