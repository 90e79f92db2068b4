/*
 * Response with suggest, evaluate and evaluable counts, an isOpenQuizLab flag, the user's grade
 * and icon count.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_QuizLab : RES_BaseMessage
    {
        public long suggestCount;
        public long evaluateCount;
        public long evaluableCount;
        public bool isOpenQuizLab;
        public string userGrade;
        public int iconCount;
    }
}
