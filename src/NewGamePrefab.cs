using UnityEngine;
using Com.Selreria.Game.MessageSet;

/**
 * 런어웨이 로비의 새 게임 칸, 매칭 중인 방이면 매칭 중으로 표시합니다.
 */
public class NewGamePrefab : MonoBehaviour
{
    public GameObject NewGameObject;       // 새 게임 버튼
    public GameObject MatchingObject;      // 매칭 중 표시

    [HideInInspector]
    public RunAwayRoom RunAway_Room;
    [HideInInspector]
    public RunAwayLobbyPopup RunAwayLobby_Popup;

    // 매칭 중인 방일 때만 호출됩니다.
    public void PrefabInit()
    {
        NewGameObject.SetActive(false);
        MatchingObject.SetActive(true);
    }

    public void NewGameClick()
    {
        RunAwayLobby_Popup.NewGameClick();
    }
}
