/*
 * Response returning one quiz by id with its text, example list, category and result.
 */
using System.Collections.Generic;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_QuizLabEvaluate : RES_BaseMessage
    {
        public long quizId;
        public string quiz;
        public List<string> exampleList;

        public string category;
        public string result;
    }
}
