using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;

/// <summary>
/// 달아나세요 B게임 로비
/// </summary>
public class RunAwayRoomManager : MonoBehaviour
{
    /// <summary>
    /// 마스터 에이전트
    /// </summary>
    private MasterAgent masterAgent;
    /// <summary>
    /// 로비 에이전트 싱글톤
    /// </summary>
    private RunAwayGameAgent gameAgent;
    private ApiService apiService;
    private GameService gameService;

    /// <summary>
    /// RunAwayCharacter_Move
    /// </summary>
    public RunAwayCharacterMove RunAwayCharacter_Move;
    /// <summary>
    /// Main Camera
    /// </summary>
    public Camera mainCamera;
    /// <summary>
    /// 게임 스타트, 종료시 표시 텍스트
    /// </summary>
    public Text GameInfoText;
    /// <summary>
    /// 방 나가기 버튼
    /// </summary>
    public GameObject OutObject;
    public GameObject OptionObject;
    public GameObject QuizPanel;
    /// <summary>
    /// 문제 영역
    /// </summary>
    public Text QuizText;
    /// <summary>
    /// 'Example_Button' Array
    /// </summary>
    public GameObject[] ExampleList;
    /// <summary>
    /// 시간바 이미지
    /// </summary>
    public Slider QuizTimeSlider;
    /// <summary>
    /// 타임 슬라이더 이미지
    /// </summary>
    public Image QuizTimeSliderFillImage;
    /// <summary>
    /// Clock_Object
    /// </summary>
    public GameObject Clock_Object;
    /// <summary>
    /// 보너스가 없습니다 텍스트
    /// </summary>
    public Text NoBonusText;
    /// <summary>
    /// Bonus_Object
    /// </summary>
    public GameObject BonusObject;
    /// <summary>
    /// Bonus Image (획득표시)
    /// </summary>
    public Image[] BonusImages;
    /// <summary>
    /// 보상표시
    /// 'x 획득' 의 text
    /// </summary>
    public Text BonusText;
    /// <summary>
    /// 시작오브젝트
    /// </summary>
    public GameObject Start_Object;
    /// <summary>
    /// 칸 위치 (스텝)
    /// </summary>
    public Transform[] StepTransforms;
    public Sprite BlueButtonSprite;
    public Sprite YellowButtonSprite;
    public GameObject SettingPopup;
    public GameObject ResultPopup;
    /// <summary>
    /// User_Profile
    /// </summary>
    public GameObject User_Profile;
    /// <summary>
    /// TakeCounts
    /// </summary>
    public TakeCount TakeCounts;
    public GameObject O_Object;
    public GameObject X_Object;
    /// <summary>
    /// Profile_L
    /// </summary>
    public RunAwayProfile Profile;
    public GameObject GameStartPanel;
    public GameObject GameSetPanel;
    public RunAwayGet RunAway_Get;
    /// <summary>
    /// NotTurnObject
    /// </summary>
    public RunAwayNotTurnPopup NotTurnObject;
    /// <summary>
    /// NumberSpriteList
    /// </summary>
    public Sprite[] NumberSpriteList;
    /// <summary>
    /// Out_Button
    /// </summary>
    public Button Out_Button;
    /// <summary>
    /// 방 입장 정보
    /// </summary>
    public RES_RunAwayRoomIn roomIn;
    /// <summary>
    /// RunAway_Scroll
    /// </summary>
    public ScrollRect scroll;
    /// <summary>
    /// 내 아바타
    /// </summary>
    public GameObject UserAvatar;
    /// <summary>
    /// 상대 아바타
    /// </summary>
    public GameObject TargetAvatar;
    /// <summary>
    /// 내 대쉬 연기
    /// </summary>
    public GameObject MySmog;
    /// <summary>
    /// 상대 대쉬 연기
    /// </summary>
    public GameObject TargetSmog;
    /// <summary>
    /// Fan_Effect
    /// </summary>
    public FanEffect Fan_Effect;

    /// <summary>
    /// 주사위 방향으로 이동
    /// </summary>
    public BonusPrefab MoveL, MoveR;
    /// <summary>
    /// 젬획득
    /// </summary>
    public BonusPrefab GemL, GemR;
    /// <summary>
    /// 골드획득
    /// </summary>
    public BonusPrefab GoldL, GoldR;
    /// <summary>
    /// 비타민
    /// </summary>
    public BonusPrefab VitaminL, VitaminR;

    /// <summary>
    /// RunAway_Hand_L
    /// </summary>
    public GameObject RunAway_Hand_L;
    /// <summary>
    /// RunAway_Hand_R
    /// </summary>
    public GameObject RunAway_Hand_R;

    /// <summary>
    /// StageOnImage
    /// </summary>
    public Sprite StageOnImage;
    /// <summary>
    /// StageOnMeImage
    /// </summary>
    public Sprite StageOnMeImage;
    /// <summary>
    /// StageOffImage
    /// </summary>
    public Sprite StageOffImage;

    /// <summary>
    /// OutHandObject
    /// </summary>
    public GameObject OutHandObject;

    /// <summary>
    /// HandObject
    /// </summary>
    [HideInInspector]
    public GameObject HandObject;
    /// <summary>
    /// MyAvatarRect
    /// </summary>
    [HideInInspector]
    public GameObject MyAvatarRect;
    /// <summary>
    /// UserCharacterRect
    /// </summary>
    [HideInInspector]
    public RectTransform UserCharacterRect;
    /// <summary>
    /// TargetCharacterRect
    /// </summary>
    [HideInInspector]
    public RectTransform TargetCharacterRect;

    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
        gameAgent = RunAwayGameAgent.Instance;

        apiService = ApiService.Instance;
        // Replaces any push handlers set earlier on MasterAgent. From here, API-server messages go
        // to ApiService and game-server messages go to GameService, as raw JSON.
        masterAgent.ApiServerPushMessage = new ServerWebSocketMessage(ApiServerPushResponse);

        gameService = GameService.Instance;
        masterAgent.GameServerPushMessage = new ServerWebSocketMessage(GameServerPushResponse);

        // Scene references are handed to the RunAwayGameAgent singleton, which works through them.
        // RunAwayRoom_Manager lets the agent reach back into this scene.
        gameAgent.mainCamera = mainCamera;
        gameAgent.RunAwayRoom_Manager = this;
        gameAgent.QuizTimeSlider = QuizTimeSlider;
        gameAgent.QuizTimeSliderFillImage = QuizTimeSliderFillImage;
        gameAgent.Clock_Object = Clock_Object;
        gameAgent.QuizPanel = QuizPanel;
        gameAgent.QuizText = QuizText;
        gameAgent.ExampleList = ExampleList;
        gameAgent.Start_Object = Start_Object;
        gameAgent.BlueButtonSprite = BlueButtonSprite;
        gameAgent.YellowButtonSprite = YellowButtonSprite;
        gameAgent.ResultPopup = ResultPopup;
        gameAgent.UserProfile_Left = User_Profile;
        gameAgent.TakeCounts = TakeCounts;
        gameAgent.O_Object = O_Object;
        gameAgent.X_Object = X_Object;
        gameAgent.Profile = Profile;
        gameAgent.GameStartPanel = GameStartPanel;
        gameAgent.GameSetPanel = GameSetPanel;
        gameAgent.NumberSpriteList = NumberSpriteList;
        gameAgent.Out_Button = Out_Button;

        // Marks the player as in a game; GoToLobby clears it again.
        GameInfo.IS_Playing = true;
    }

    private void ApiServerPushResponse(string json)
    {
        apiService.ProcessRun(json);
    }
    private void GameServerPushResponse(string json)
    {
        gameService.ProcessRun(json);
    }

    /// <summary>
    /// 말의 스탭을 선택하는 함수
    /// </summary>
    /// <param name="selectStep"></param>
    public void SelectStepButton(int selectStep)
    {
        // Only forwards the chosen step; this class applies no checks of its own.
        gameAgent.SelectStep(selectStep);
    }

    /// <summary>
    /// 캐릭터 이동이 끝나면 호출되는 이벤트 함수
    /// </summary>
    public void CharacterMoveEnd()
    {
        gameAgent.CharacterMoveEnd();
    }

    /// <summary>
    /// 퀴즈 패널 안에 보기 버튼을 선택한 경우
    /// </summary>
    /// <param name="obj"></param>
    public void SelectAnswerButton(GameObject obj)
    {
        gameAgent.SelectAnswer(obj);
    }

    /// <summary>
    /// 퀴즈 패널를 끄는 함수
    /// </summary>
    public void ClosePopupQuiz()
    {
        gameAgent.QuizDrop();
    }

    /// <summary>
    /// 로비화면으로 돌아가는 버튼
    /// </summary>
    public void LobbyButtonWithPopup(GameObject obj)
    {
        gameAgent.LobbyButtonWithPopup();
    }

    /// <summary>
    /// 내 턴이 아닐 때 표시되는 팝업 닫기
    /// </summary>
    public void NotTurnPopupClose()
    {
        // Close the popup through PopupManager first, then let the agent react.
        PopupManager.Instance.PopupClose(NotTurnObject.gameObject);
        gameAgent.NotTurnPopupClose();
    }

    /// <summary>
    /// 게임 종료 팝업창에서 [로비로 가기] 버튼을 선택한 경우 로비로 이동하는 함수입니다.
    /// </summary>
    public void GoToLobby()
    {
        // Clear the room and switch the flags back to waiting before leaving, reversing what Awake
        // set.
        GameInfo.roomId = string.Empty;
        GameInfo.IS_Playing = false;
        GameInfo.IS_Waiting = true;

        masterAgent.audioAgent.PlayAudio("outRoom", 1.0f);
        // The coroutine runs on this component, so it stops if this object is destroyed before the
        // scene change.
        StartCoroutine(Helper.GoToMoveScene("Lobby"));
    }

    /// <param name="button"></param>
    public void QuizReport(Button button)
    {
        Helper.RequestQuizReport(button);
    }

    /// <summary>
    /// Setting_Popup 소환
    /// </summary>
    public void SettingPopupON()
    {
        // Parented under the object named "View"; GameObject.Find returns null when no such active
        // object exists.
        Helper.PrefabLoad("Prefabs/Popup/Setting_Popup", GameObject.Find("View"));
    }
}
