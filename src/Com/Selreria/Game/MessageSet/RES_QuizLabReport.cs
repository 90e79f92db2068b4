/*
 * Response holding only a result string beyond userId.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_QuizLabReport : RES_BaseMessage
    {
        public string result;
    }
}
