/*
 * Binds a multiplayer bingo scene to the shared MultiBingoGameAgent singleton. On Awake it points
 * both server push channels of the MasterAgent at this class, whose handlers pass the raw JSON to
 * ApiService or GameService, and it copies every inspector-assigned UI reference into the game
 * agent. After that, most public methods are thin entry points that forward player actions to the
 * game agent. Chat, the settings popup and closing the forced bingo popup act on the scene
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;



public class MultiBingoRoomManager : MonoBehaviour {

	// MasterAgent
	private MasterAgent masterAgent;
	/// <summary>
	/// Singleton fetched in Awake; it receives this scene's UI references through the assignments
	/// there.
	/// </summary>
	private MultiBingoGameAgent gameAgent;

	private ApiService apiService;
	private GameService gameService;


	// 배경
	public Camera mainCamera;

	// check 필수
	public GameObject QuizPanel;
	public Text QuizText;
	/// <summary>
	/// Arrays are handed to the agent by reference, so this class and the agent share one array
	/// instance.
	/// </summary>
	public GameObject[] ExampleList;


	public Slider QuizTimeSlider;
	public Image QuizTimeSliderFillImage;
	public GameObject Clock_Object;
	public GameObject Start_Object;
	public Sprite BlueButtonSprite;
	public Sprite YellowButtonSprite;

	// 설정 팝업 체크
	public GameObject SettingPopup;

	// 결과 팝업 체크
	public GameObject ResultPopup;

	// 상대, 본인 프로필
	public GameObject UserProfile_Left;
	public GameObject UserProfile_Right;

	// 본인 빙고판
	public GameObject MyBingoPanel;
	public GameObject O_Object;
	public GameObject X_Object;

	// 채팅
	public GameObject ChatPanel;
	public ChatPopup ChatPopup;

	public GameObject VS_and_BingoPanel;
	public GameObject VS_Image;

	public GameObject WaitingRoomPanel;

	public WaitRoomProfile waitRoomProfile;

	public GameObject ProfilePanel;
	public MultiBingoProfile Profile;


	public GameObject BingoPanel;
	/// <summary>
	/// The board has three matching sets of category items and line objects (main, mini and popup),
	/// and each set goes to the agent under the same field names.
	/// </summary>
	public CategoryItem[] CategoryList;
	public GameObject[] BingoLineList;

	public GameObject MiniBingoPanel;
	public MiniCategoryItem[] MiniBingoCategoryList;
	public GameObject[] MiniBingoLineList;

	public Sprite Line_Blue;
	public Sprite Line_Red;


	// 게임 진행 상황 패널
	public GameObject GameStartPanel;
	public GameObject GameSetPanel;


	//------------------------------------------
	
	// 빙고 팝업
	public GameObject PopupBingoPanel;
	public CategoryItem[] PopupCategoryList;
	public GameObject[] PopupBingoLineList;


	public Sprite[] NumberSpriteList;
	public Sprite MyPencil_Sprite;
	public Sprite UserPencil_Sprite;

	public Button Out_Button;

	public GameObject GoldTime;
	public GameObject RetryGold;
	public Text RetryGoldText;
	public Image RetryGoldImage;


	

	// Use this for initialization
	void Awake () 
	{
		// Both singletons are fetched before any handler is registered or reference copied,
		// because every later line of Awake writes into one of them.
		masterAgent = MasterAgent.Instance;
		gameAgent = MultiBingoGameAgent.Instance;

		apiService = ApiService.Instance;
		// Assigning replaces any handler the master agent held, so from here on API pushes reach
		// ApiServerPushResponse in this scene.
		masterAgent.ApiServerPushMessage = new ServerWebSocketMessage (ApiServerPushResponse, null);

		gameService = GameService.Instance;
		masterAgent.GameServerPushMessage = new ServerWebSocketMessage (GameServerPushResponse, null);

		// Awake runs before any Start in the scene, so the agent holds these references before
		// other components start.
		gameAgent.mainCamera = mainCamera;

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

		gameAgent.UserProfile_Left = UserProfile_Left;
		gameAgent.UserProfile_Right = UserProfile_Right;

		gameAgent.MyBingoPanel = MyBingoPanel;
		gameAgent.O_Object = O_Object;
		gameAgent.X_Object = X_Object;

		gameAgent.ChatPanel = ChatPanel;
		gameAgent.ChatPopup = ChatPopup;

		gameAgent.VS_and_BingoPanel = VS_and_BingoPanel;
		gameAgent.VS_Image = VS_Image;

		gameAgent.WaitingRoomPanel = WaitingRoomPanel;
		gameAgent.waitRoomProfile = waitRoomProfile;

		gameAgent.ProfilePanel = ProfilePanel;
		gameAgent.Profile = Profile;

		gameAgent.BingoPanel = BingoPanel;
		gameAgent.CategoryList = CategoryList;
		gameAgent.BingoLineList = BingoLineList;

        gameAgent.GameStartPanel = GameStartPanel;
        gameAgent.GameSetPanel = GameSetPanel;

		gameAgent.MiniBingoPanel = MiniBingoPanel;
		gameAgent.MiniBingoCategoryList = MiniBingoCategoryList;
		gameAgent.MiniBingoLineList = MiniBingoLineList;

		gameAgent.Line_Blue = Line_Blue;
		gameAgent.Line_Red = Line_Red;

		gameAgent.PopupBingoPanel = PopupBingoPanel;
		gameAgent.PopupCategoryList = PopupCategoryList;
		gameAgent.PopupBingoLineList = PopupBingoLineList;

		gameAgent.NumberSpriteList = NumberSpriteList;
		gameAgent.MyPencil_Sprite = MyPencil_Sprite;
		gameAgent.UserPencil_Sprite = UserPencil_Sprite;

		gameAgent.Out_Button = Out_Button;


		gameAgent.GoldTime = GoldTime;
		gameAgent.RetryGold = RetryGold;
		gameAgent.RetryGoldText = RetryGoldText;
		gameAgent.RetryGoldImage = RetryGoldImage;
	}


	// 서버에서 받은 response 처리
	private void ApiServerPushResponse(string json)
	{
		// The JSON string is handed over unchanged; this class does no parsing of its own.
		apiService.ProcessRun(json);
	}


	// 서버에서 받은 response 처리
	private void GameServerPushResponse(string json)
	{
		gameService.ProcessRun(json);
	}

	///---------------------------------------------------------
	///		public
	///---------------------------------------------------------

	public void SelectCategoryButton(GameObject obj)
	{
		// Every category is deactivated before obj is selected, so an earlier choice does not stay
		// active next to the new one.
		gameAgent.InActiveAllCategory();
		gameAgent.SelectCategory(obj);
	}

	public void SelectAnswerButton(GameObject obj)
	{
		gameAgent.SelectAnswer(obj);
	}


	// 강제 빙고 팝업 닫기
	public void ClosePopupBingo()
	{
		// Hides the panel directly instead of going through the game agent.
		PopupBingoPanel.SetActive(false);
	}

	public void StartButton_WaitingRoom()
	{
		gameAgent.StartButton_WaitingRoom();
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

	public void CancelButton_WaitingRoom(GameObject obj)
	{
		gameAgent.Cancel_Matching_WaitingRoom(obj);
	}

	public void ChatPopupON()
	{
		Helper.FireBaseEvent("ChatPopup_Open");
		// The popup sound plays whether the panel is being shown for the first time or reopened.
		masterAgent.audioAgent.PlayAudio ("popup", 1.0f);

		// SetActive(true) on an object that is already active changes nothing, so in that case the
		// open is requested from the ChatPopup component instead.
		if(ChatPanel.activeInHierarchy){
			ChatPanel.GetComponent<ChatPopup>().OpenPopup();
		}
		else
		{
			ChatPanel.SetActive(true);
		}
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

	public void SettingPopupON()
	{
		// GameObject.Find returns only an active object named UI, which becomes the parent passed
		// to PrefabLoad, and it returns null if no such object is active.
		Helper.PrefabLoad ("Prefabs/Popup/Setting_Popup", GameObject.Find ("UI"), false);
	}
		
		
}
