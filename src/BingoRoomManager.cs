/*
 * Wires a bingo scene to the shared BingoGameAgent singleton. In Awake it hooks MasterAgent's API
 * server and game server push channels to the matching services, then hands every scene reference
 * set in the Inspector to the agent. After that the class keeps no game logic of its own. Its
 * public methods are UI event targets that forward straight to the agent, so any change in
 * behaviour belongs in BingoGameAgent.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;

public class BingoRoomManager : MonoBehaviour {
    /// <summary>
    /// These singletons are cached once in Awake. The push handlers below read apiService and
    /// gameService when each message arrives, not when they are registered.
    /// </summary>
    private MasterAgent masterAgent;
    private BingoGameAgent gameAgent;
    private Com.Selreria.Game.Service.ApiService apiService;
    private Com.Selreria.Game.Service.GameService gameService;

    public Camera mainCamera;
    public GameObject QuizPanel;
    public Text QuizText;
    public GameObject[] ExampleList;

    public Slider QuizTimeSlider;                                   //TimeSlider
    public Image QuizTimeSliderFillImage;
    public GameObject Clock_Object;
    public GameObject Start_Object;

    public Sprite BlueButtonSprite;
    public Sprite YellowButtonSprite;

    public GameObject SettingPopup;
    public GameObject ResultPopup;
    public GameObject SlatePopup;

    public GameObject UserProfile_Left;
    public GameObject UserProfile_Right;

    public GameObject MyBingoPanel;
    public GameObject UserBingoPanel;

    public BingoCategory MyCategoryList;
    public BingoCategory UserCategoryList;

    public Button[] CategoryButtonList;

    public GameObject O_Object;
    public GameObject X_Object;
    
    public Text RetryText;          //Result팝업 다시하기 글자

    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
        gameAgent = BingoGameAgent.Instance;
        apiService = Com.Selreria.Game.Service.ApiService.Instance;
        // Raw JSON from the API server socket goes to ApiService.ProcessRun unparsed. The game
        // server channel below is wired the same way to GameService.
        masterAgent.ApiServerPushMessage = new ServerWebSocketMessage(ApiServerPushResponse);
        gameService = Com.Selreria.Game.Service.GameService.Instance;
        masterAgent.GameServerPushMessage = new ServerWebSocketMessage(GameServerPushResponse);

        // Because this copying happens in Awake, the agent holds these references before any Start
        // method in the scene runs.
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
        gameAgent.SlatePopup = SlatePopup;

        gameAgent.UserProfile_Left = UserProfile_Left;
        gameAgent.UserProfile_Right = UserProfile_Right;

        gameAgent.MyBingoPanel = MyBingoPanel;
        gameAgent.UserBingoPanel = UserBingoPanel;

        gameAgent.MyCategoryList = MyCategoryList;
        gameAgent.UserCategoryList = UserCategoryList;
        gameAgent.CategoryButtonList = CategoryButtonList;

        gameAgent.O_Object = O_Object;
        gameAgent.X_Object = X_Object;

        gameAgent.RetryText = RetryText;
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
    /// Category buttons pass their own label Text, and the agent works out the chosen category from
    /// it.
    /// </summary>
    public void SelectCategoryButton(Text text)
    {
        gameAgent.SelectCategory(text);
    }

    public void SelectAnswerButton(GameObject obj)
    {
        gameAgent.SelectAnswer(obj);
    }

    /// <summary>
    /// Connecting and joining are separate agent calls, each wired to its own button.
    /// </summary>
    public void TestConnect()
    {
        gameAgent.API_Socket_Connect();
    }

    public void TestJoin()
    {
        gameAgent.Join();
    }

}
