using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

/**
 * 런어웨이 로비의 끝난 방 (눌러서 결과 보기), status 는 RunAwayLobbyPrefab 에서 WIN / LOSE 로 정합니다.
 */
public class ResultPrefab : MonoBehaviour
{
    public Text NicknameText;           // 상대 닉네임
    public LevelPrefab Level_Prefab;    // 상대 계급
    public Image CharacterImage;        // 상대 캐릭터
    public GameObject WinObject;        // 승리 표시
    public GameObject LoseObject;       // 패배 표시

    [HideInInspector]
    public RunAwayRoom RunAway_Room;
    [HideInInspector]
    public RunAwayLobbyPopup RunAwayLobby_Popup;

    public void PrefabInit()
    {
        NicknameText.text = RunAway_Room.nickname;
        Level_Prefab.SetLevel(RunAway_Room.userGrade, RunAway_Room.iconCount, false, true);
        Helper.CharacterLoad(CharacterImage, RunAway_Room.characterName);
        WinObject.SetActive(RunAway_Room.status.Equals("WIN"));
        LoseObject.SetActive(RunAway_Room.status.Equals("LOSE"));
    }

    public void RoomClick()
    {
        RunAwayLobby_Popup.RoomIn(RunAway_Room);
    }
}
