using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

/**
 * 런어웨이 로비의 상대방 턴인 방 (눌러서 상대 턴 보기)
 */
public class OpponentPrefab : MonoBehaviour
{
    public Text NicknameText;           // 상대 닉네임
    public LevelPrefab Level_Prefab;    // 상대 계급
    public Image CharacterImage;        // 상대 캐릭터
    public Text StepText;               // 나의 칸 : 상대 칸

    [HideInInspector]
    public RunAwayRoom RunAway_Room;
    [HideInInspector]
    public RunAwayLobbyPopup RunAwayLobby_Popup;

    public void PrefabInit()
    {
        NicknameText.text = RunAway_Room.nickname;
        Level_Prefab.SetLevel(RunAway_Room.userGrade, RunAway_Room.iconCount, false, true);
        Helper.CharacterLoad(CharacterImage, RunAway_Room.characterName);
        StepText.text = RunAway_Room.myStep + " : " + RunAway_Room.step;
    }

    public void RoomClick()
    {
        RunAwayLobby_Popup.RoomIn(RunAway_Room);
    }
}
