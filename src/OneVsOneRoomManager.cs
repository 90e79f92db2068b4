/*
 * Binds a one-on-one quiz scene to the shared OneVsOneGameAgent singleton in the same way as the
 * bingo room. Awake points both MasterAgent push channels at this class, whose handlers pass the
 * raw JSON to ApiService or GameService. It then copies the inspector-assigned UI references into
 * the agent. Most public methods forward player actions to the agent, while chat and settings act
 * on the scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;

public class OneVsOneRoomManager : MonoBehaviour {

	// MasterAgent
	private MasterAgent masterAgent;
	private OneVsOneGameAgent gameAgent;

	private ApiService apiService;
	private GameService gameService;


	// 배경
	public Camera mainCamera;

	// check 필수
	public TakeCount TakeCounts;
	public Text QuizText;
	public GameObject[] ExampleList;


	/// <summary>
	/// QuizCategory and TakeCounts have no counterpart in the bingo room and reach the agent
	/// through the same copy in Awake.
	/// </summary>
	public QuizCategory QuizCategory;

	public Slider QuizTimeSlider;
	public Image QuizTimeSliderFillImage;
	public GameObject Clock_Object;
	public GameObject Start_Object;
	public Sprite BlueButtonSprite;
	public Sprite YellowButtonSprite;


	// 결과 팝업 체크
	public GameObject ResultPopup;

	// 상대, 본인 프로필
	public GameObject UserProfile_Left;
	public GameObject UserProfile_Right;

	public GameObject O_Object;
	public GameObject X_Object;

	// 채팅
	public GameObject ChatPanel;
	public ChatPopup ChatPopup;

	public GameObject WaitingRoomPanel;

	public WaitRoomProfile waitRoomProfile;

	public GameObject ProfilePanel;
	public OneVsOneProfile Profile;

	public GameObject QuizPanel;
	public GameObject SolvingCover;
	public GameObject GameStartPanel;
	public GameObject GameSetPanel;

	public Sprite[] NumberSpriteList;

	public GameObject CountPopup;
	public Button Out_Button;
	/// <summary>
	/// This class uses ScoreBoard, CountPopup and TopMenu only by passing them to the agent.
	/// </summary>
	public ScoreBoard ScoreBoard;

	public GameObject TopMenu;


	

	// Use this for initialization
	void Awake () 
	{
		masterAgent = MasterAgent.Instance;
		gameAgent = OneVsOneGameAgent.Instance;

		apiService = ApiService.Instance;
		// Each room's Awake overwrites the same two MasterAgent handlers, so the room that woke
		// last is the one that receives the pushes.
		masterAgent.ApiServerPushMessage = new ServerWebSocketMessage (ApiServerPushResponse, null);

		gameService = GameService.Instance;
		masterAgent.GameServerPushMessage = new ServerWebSocketMessage (GameServerPushResponse, null);

		gameAgent.mainCamera = mainCamera;

		gameAgent.TakeCounts = TakeCounts;
		gameAgent.QuizText = QuizText;
		gameAgent.ExampleList = ExampleList;

		gameAgent.QuizCategory = QuizCategory;

		gameAgent.QuizTimeSlider = QuizTimeSlider;
		gameAgent.QuizTimeSliderFillImage = QuizTimeSliderFillImage;
		gameAgent.Clock_Object = Clock_Object;

		gameAgent.Start_Object = Start_Object;

		gameAgent.BlueButtonSprite = BlueButtonSprite;
		gameAgent.YellowButtonSprite = YellowButtonSprite;

		gameAgent.ResultPopup = ResultPopup;

		gameAgent.UserProfile_Left = UserProfile_Left;
		gameAgent.UserProfile_Right = UserProfile_Right;

		gameAgent.O_Object = O_Object;
		gameAgent.X_Object = X_Object;

		gameAgent.ChatPanel = ChatPanel;
		gameAgent.ChatPopup = ChatPopup;

		gameAgent.WaitingRoomPanel = WaitingRoomPanel;
		gameAgent.waitRoomProfile = waitRoomProfile;

		gameAgent.ProfilePanel = ProfilePanel;

		gameAgent.QuizPanel = QuizPanel;
		gameAgent.SolvingCover = SolvingCover;

		gameAgent.GameStartPanel = GameStartPanel;
		gameAgent.GameSetPanel = GameSetPanel;


		gameAgent.Profile = Profile;

		gameAgent.NumberSpriteList = NumberSpriteList;

		gameAgent.CountPopup = CountPopup;

		gameAgent.Out_Button = Out_Button;
		gameAgent.ScoreBoard = ScoreBoard;

		gameAgent.TopMenu = TopMenu;
	}

	///---------------------------------------------------------
	///		public
	///---------------------------------------------------------
	public void SelectExample(GameObject obj)
	{
		// Forwards the chosen answer object straight to the agent, with no reset call beforehand
		// as there is for bingo categories.
		gameAgent.SelectExample(obj);
	}

	public void ChatPopupON()
	{
		Helper.FireBaseEvent ("ChatPopup_Open");

		masterAgent.audioAgent.PlayAudio ("popup", 1.0f);

		// SetActive(true) would do nothing on an already active panel, so in that case the open is
		// requested from the ChatPopup component.
		if(ChatPanel.activeInHierarchy){
			ChatPanel.GetComponent<ChatPopup>().OpenPopup();
		}
		else
		{
			ChatPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Plays the popup sound and then hides the panel. The bingo room has no matching close method.
	/// </summary>
	public void ChatPopupOFF()
	{
		masterAgent.audioAgent.PlayAudio ("popup", 1.0f);

		ChatPanel.SetActive(false);
	}


	public void SettingPopupON()
	{
		// GameObject.Find matches only an active object named UI; if there is none, null is passed
		// as the parent.
		Helper.PrefabLoad ("Prefabs/Popup/Setting_Popup", GameObject.Find ("UI"), false);
	}

	public void StartButton_WaitingRoom()
	{
		gameAgent.StartButton_WaitingRoom();
	}

	public void CancelButton_WaitingRoom(GameObject obj)
	{
		gameAgent.Cancel_Matching_WaitingRoom(obj);
	}

	public void RequestRematch()
	{
		gameAgent.Request_Rematch();
	}

	public void RematchPop_Again()
	{
		gameAgent.RematchPop_Again();
	}

	public void RematchPop_Close()
	{
		gameAgent.RematchPop_Close();
	}

	public void Cancel_Rematch()
	{
		gameAgent.Cancel_Rematch();
	}

	public void LobbyButtonWithPopup(GameObject obj)
	{
		gameAgent.LobbyButtonWithPopup();
	}

	public void GoToWaitingRoom()
	{
		gameAgent.GotoWaitingRoom ();
	}

	public void QuizReport(Button button)
	{
		Helper.RequestQuizReport (button);
	}


	// 서버에서 받은 response 처리
	private void ApiServerPushResponse(string json)
	{
		// The JSON string is handed over unchanged, and this class does no parsing.
		apiService.ProcessRun(json);
	}


	// 서버에서 받은 response 처리
	private void GameServerPushResponse(string json)
	{
		gameService.ProcessRun(json);
	}
}
