/*
 * Builds one section of the run-away lobby list, choosing child prefabs by PrefabState for each
 * room in gameRoom. The caller sets PrefabState, gameRoom and NewGameNum before calling
 * PrefabInit. PrefabInit sets the section height, instantiates and wires one child per entry under
 * ListObject, and fills NumText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using System;

/**
* 런어웨이 로비 생성되는 프리팹 관련 스크립트 입니다.
*/
public class RunAwayLobbyPrefab : MonoBehaviour
{
    /// <summary>
    /// Compared against MYTURN, TURN, OPPONENT, WAIT and RESULT; any other value builds no entries
    /// and keeps only the base height plus the per-room height.
    /// </summary>
    public string PrefabState; // Prefab 상태값

    public Image BackgroundImage;   // 배경 이미지
    public Text NumText;            // 게임 개수 텍스트

    public GameObject ListObject;   // 리스트 받아오는 오브젝트

    public LayoutElement Layout_Element;

    public NewGamePrefab NewGame_Prefab;    // 새게임 프리팹
    public MyTurnPrefab MyTurn_Prefab;      // 나의 턴 상태 프리팹
    public OpponentPrefab Opponent_Prefab; // 상대방의 턴 상태 프리팹
    public ResultPrefab Result_Prefab;    // 결과 확인해야하는 프리팹

    public Image[] LineImages;    // 풀로 개설된 상태에서 라인을 없애기 위해 사용.
    
    public List<NewGamePrefab> NewGamePrefabList;  //  매칭 중인 Prefab List

    public RunAwayLobbyPopup RunAwayLobby_Popup;   // 런어웨이 로비 팝업

    [HideInInspector]
    public int NewGameNum;                    // 나의 룸 숫자
    [HideInInspector]
    public List<RunAwayRoom> gameRoom = new List<RunAwayRoom>();
    int RoomNum;
    int MatchNum;

    Color rewardOnColor = new Color(255F/255F, 246/255F, 0F);    // 매칭중 텍스트 색상

    /*
	 * Prefab 초기화 할때 사용하는 함수
	 */
    public void PrefabInit()
    {
        ListObject.Clear();
        RoomNum = 0;
        // Height is 65 base plus 115 per room, and in the turn branch 115 per new game plus a 40
        // header: 2 rooms and 1 new game give 65 + 230 + 115 + 40 = 450.
        Layout_Element.minHeight = 65;
        for(int i = 0;i < LineImages.Length; i++)
        {
            LineImages[i].enabled = false;
        }
        if(gameRoom != null)
        {
            Layout_Element.minHeight += 115 * gameRoom.Count;
        }
        // Rooms with status MATCH get a NewGamePrefab and the rest a MyTurnPrefab; then NewGameNum
        // empty NewGamePrefabs are added without a room and without PrefabInit. NewGamePrefabList
        // holds both kinds of NewGamePrefab.
        if (PrefabState.Equals("MYTURN") || PrefabState.Equals("TURN"))
        {
            Layout_Element.minHeight += 115 * NewGameNum + (NewGameNum + gameRoom.Count > 0 ? 40 : 0);
            MatchNum = 0;
            NewGamePrefabList = new List<NewGamePrefab>();
            for (int i = 0; i < gameRoom.Count; i++)
            {
                if (gameRoom[i].status.Equals("MATCH"))
                {
                    NewGamePrefab p = Instantiate(NewGame_Prefab) as NewGamePrefab;
                    p.gameObject.SetParent(ListObject, false);
                    p.RunAway_Room = gameRoom[i];
                    p.RunAwayLobby_Popup = RunAwayLobby_Popup;
                    p.PrefabInit();
                    NewGamePrefabList.Add(p);
                    MatchNum++;
                } else
                {
                    MyTurnPrefab p = Instantiate(MyTurn_Prefab) as MyTurnPrefab;
                    p.gameObject.SetParent(ListObject, false);
                    p.RunAway_Room = gameRoom[i];
                    p.RunAwayLobby_Popup = RunAwayLobby_Popup;
                    p.PrefabInit();
                }
                // RoomNum counts entries after the first, so it ends at the total entry count
                // minus one: 2 rooms and 1 new game give 2.
                if (i > 0)
                    RoomNum++;
            }
            for(int i = 0;i < NewGameNum; i++)
            {
                NewGamePrefab p = Instantiate(NewGame_Prefab) as NewGamePrefab;
                p.gameObject.SetParent(ListObject, false);
                p.RunAwayLobby_Popup = RunAwayLobby_Popup;
                NewGamePrefabList.Add(p);
                // The first empty slot counts only when rooms came before it, which keeps RoomNum
                // at the entry count minus one.
                if (gameRoom.Count > 0 || i > 0)
                    RoomNum++;
            }
            // Matching rooms are left out of the count: 3 rooms with 1 MATCH show 2.
            NumText.text = "<color=#FFF600>" + (gameRoom.Count - MatchNum) + " </color> Game";
        } else if (PrefabState.Equals("OPPONENT") || PrefabState.Equals("WAIT"))
        {
            // Waiting and opponent sections add only the 40 header here, since the per-room height
            // was already added above.
            Layout_Element.minHeight += gameRoom.Count > 0 ? 40 : 0;
            NumText.text = "<color=#FFF600>" + gameRoom.Count + "</color> Game";
            for (int i = 0; i < gameRoom.Count; i++)
            {
                OpponentPrefab p = Instantiate(Opponent_Prefab) as OpponentPrefab;
                p.gameObject.SetParent(ListObject, false);
                p.RunAway_Room = gameRoom[i];
                p.RunAwayLobby_Popup = RunAwayLobby_Popup;
                p.PrefabInit();
                if (i > 0)
                    RoomNum++;
            }
        } else if (PrefabState.Equals("RESULT"))
        {
            Layout_Element.minHeight += gameRoom.Count > 0 ? 40 : 0;
            NumText.text = "<color=#FFF600>" + gameRoom.Count + "</color> Game";
            for (int i = 0; i < gameRoom.Count; i++)
            {
                ResultPrefab p = Instantiate(Result_Prefab) as ResultPrefab;
                p.gameObject.SetParent(ListObject, false);
                p.RunAwayLobby_Popup = RunAwayLobby_Popup;
                // The status is rewritten to WIN or LOSE from the winner id before PrefabInit, so
                // the result entry reads the outcome rather than the server status.
                if(gameRoom[i].winUserId.Equals(UserInfo.userId))
                {
                    gameRoom[i].status = "WIN";
                }
                else
                {
                    gameRoom[i].status = "LOSE";
                }
                p.RunAway_Room = gameRoom[i];
                p.PrefabInit();
                if (i > 0)
                    RoomNum++;
            }
        }
        // Hides the separator under the last entry so no line trails the list.
        if (ListObject.transform.childCount > 0)
        {
            ListObject.transform.GetChild(ListObject.transform.childCount - 1).FindChild("Line_Image").SetActive(false);
        }
    }
}
