/*
 * Request naming a chapter number and a stage number, plus an itemUse flag.
 */
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_SingleStageIn : REQ_BaseMessage
    {
        public int chapterNumber;
        public int stageNumber;
        public bool itemUse;
    }
}
