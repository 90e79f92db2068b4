/*
 * Each time the popup is enabled, it asks the server for the player's runaway rooms and sorts them
 * into three RunAwayLobbyPrefab lists: rooms in matching or on my turn, rooms waiting on the
 * opponent, and finished rooms. Each list is handed its state tag, this popup, its rooms and a
 * number of new-game slots before its PrefabInit runs. Clicks on the rows come back through
 * NewGameClick and RoomIn, which pass the work on to LobbyActionManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;

/**
 * 런어웨이 로비 팝업 : 나의 턴(매칭 중, 새 게임 포함), 상대 턴, 결과 확인 방 목록
 */
public class RunAwayLobbyPopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;
    public LobbyActionManager LobbyAction_Manager;

    public RunAwayLobbyPrefab MyTurnPrefabs;       // 나의 턴 목록
    public RunAwayLobbyPrefab OpponentPrefabs;     // 상대방 턴 목록
    public RunAwayLobbyPrefab ResultPrefabs;       // 결과 확인 목록

    public int MaxRoomNum = 5;                     // 동시에 진행할 수 있는 방 수

    [HideInInspector]
    public bool isRunAwayNewGameClick;

    private void Awake()
    {
        Master = MasterAgent.Instance;
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        isRunAwayNewGameClick = false;
        Request_RunAwayLobby();
    }

    // 방 목록 요청
    public void Request_RunAwayLobby()
    {
        Master.HttpGetSend<RES_RunAwayLobby>("runaway/list/" + UserInfo.userId, (res, code) => {
            // Runs for every response code, so the touch-block popup is closed even when the
            // request fails.
            Popup.PopupClose(Popup.TouchBlockObject);
            isRunAwayNewGameClick = false;

            // The lists are rebuilt only on a 200 answer for this same user; on any other answer
            // they keep their earlier rows.
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                // The tutorial shows only when the server says it isn't done and no
                // Tutorial_RunAway value is stored locally.
                if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_RunAway")))
                {
                    Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.RUNAWAY);
                }

                List<RunAwayRoom> myTurnRooms = new List<RunAwayRoom>();
                List<RunAwayRoom> opponentRooms = new List<RunAwayRoom>();
                List<RunAwayRoom> resultRooms = new List<RunAwayRoom>();

                if (res.gameRoom != null)
                {
                    foreach (RunAwayRoom room in res.gameRoom)
                    {
                        // Order matters here: a MATCH room counts as my turn before the winner
                        // check runs, and a room with a winner counts as finished whatever its
                        // isTurn says.
                        if ("MATCH".Equals(room.status))
                        {
                            myTurnRooms.Add(room);
                        }
                        else if (room.winUserId != 0)
                        {
                            resultRooms.Add(room);
                        }
                        else if (room.isTurn)
                        {
                            myTurnRooms.Add(room);
                        }
                        else
                        {
                            opponentRooms.Add(room);
                        }
                    }
                }

                // New-game slots count only rooms in play: with MaxRoomNum 5, two rooms on my turn
                // and one on the opponent's leave 2 slots, and Math.Max keeps the count at 0 when
                // the rooms already pass the limit.
                ListInit(MyTurnPrefabs, "MYTURN", myTurnRooms, System.Math.Max(0, MaxRoomNum - myTurnRooms.Count - opponentRooms.Count));
                ListInit(OpponentPrefabs, "OPPONENT", opponentRooms, 0);
                ListInit(ResultPrefabs, "RESULT", resultRooms, 0);
            }
            res = null;
        });
    }

    void ListInit(RunAwayLobbyPrefab list, string state, List<RunAwayRoom> rooms, int newGameNum)
    {
        list.PrefabState = state;
        list.RunAwayLobby_Popup = this;
        list.gameRoom = rooms;
        list.NewGameNum = newGameNum;
        list.PrefabInit();
    }

    // 새 게임 (NewGamePrefab)
    public void NewGameClick()
    {
        LobbyAction_Manager.RunAwayNewGame();
    }

    // 방 입장 : 나의 턴 진행, 상대 턴 보기, 결과 보기 (MyTurnPrefab, OpponentPrefab, ResultPrefab)
    public void RoomIn(RunAwayRoom room)
    {
        // Both GameInfo.roomId and Master.RunAway_Room are set before RunAwayRoomIn is called.
        Master.ButtonSoundPlay();
        GameInfo.roomId = room.roomId;
        Master.RunAway_Room = room;
        LobbyAction_Manager.RunAwayRoomIn();
    }
}
