/*
 * Response with two long counts for each of five category codes: a lowercase field, and an
 * evaluate-prefixed uppercase field for the same code.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_QuizLabCategory : RES_BaseMessage
    {
        public long edu;
        public long ent;
        public long gnk;
        public long soc;
        public long spo;
        public long evaluateEDU;
        public long evaluateENT;
        public long evaluateGNK;
        public long evaluateSOC;
        public long evaluateSPO;
    }
}
