/*
 * Response listing RunAwayRoom entries plus a tutorial flag. Each room has an id and status, the
 * user and winner ids, a nickname, grade, icons and character name, a long endDate, the myStep and
 * step counts, and an isTurn flag.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RunAwayLobby : RES_BaseMessage
    {
        public List<RunAwayRoom> gameRoom;
        public bool isTutorial;
    }

    public class RunAwayRoom
    {
        public string roomId;
        public string status;
        public long userId;
        public long winUserId;
        public string nickname;
        public string userGrade;
        public int iconCount;
        public string characterName;
        public long endDate;
        public int myStep;
        public int step;
        public bool isTurn;
    }
}
