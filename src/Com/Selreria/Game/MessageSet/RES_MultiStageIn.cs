/*
 * Response with gold and vitamin totals, a result, and two tutorial flags.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{ 
    public class RES_MultiStageIn : RES_BaseMessage
    {
        public long userGold;
        public int userVitamin;
        public string result;
        public bool isVsTutorial;
        public bool isMultiBingoTutorial;
    }
}
