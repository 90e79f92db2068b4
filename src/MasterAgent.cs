/*
 * Keeps one persistent MonoBehaviour that hosts app-wide services: the audio and logging agents,
 * both websocket agents and their message queues, the popup stacks, an idle timeout, the vitamin
 * refill timer, banner and interstitial ads, and push-token registration. Instance finds or
 * creates the single object, and Awake builds every helper and keeps the object across scene
 * loads, so code in any scene reaches these services through MasterAgent.Instance. Each frame,
 * Update reconnects the API socket when it should be up, handles taps and the back key, dispatches
 * at most one queued message per socket, and starts or stops the vitamin countdown. Every HTTP
 * call goes through HttpSend, which shows a loading panel, adds auth headers and maps status codes
 * to popups or to the caller's callback. The active scene name, mainly Login or Lobby, decides
 * much of the behavior throughout.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BestHTTP;
using BestHTTP.Forms;

using Com.Selreria.game.Agent;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

using Firebase;
using Firebase.Analytics;

public class MasterAgent : MonoBehaviour {
    public AudioAgent audioAgent { get; private set; }
    public LoggingAgent logging { get; private set; }

    /// <summary>
    /// Flipped by GamePause, which also sets Time.timeScale from it.
    /// </summary>
    public bool isPause;
    /// <summary>
    /// Reset on every key or tap, when the app goes to the background, and by SetPauseDateTime.
    /// OnApplicationPause measures the time spent away from this value when the app resumes.
    /// </summary>
    private DateTime pauseDateTime;
    private TimeSpan pauseTs;
    /// <summary>
    /// Whole seconds spent in the background, truncated from pauseTs. For example, 125.7 seconds
    /// becomes 125.
    /// </summary>
    private long pauseLastTime;

    /// <summary>
    /// Set once a push token has been taken, so later tokens and repeated
    /// DeviceIdCheckCoroutineStart calls do not register again.
    /// </summary>
    private bool isSetDeviceId;

    private static MasterAgent instance = null;
    /// <summary>
    /// Looks in three places in order: the cached field, then any MasterAgent already in the scene,
    /// then a new GameObject named MasterAgent. AddComponent runs Awake and OnEnable at once, so
    /// the AudioSource added on the next line is not there yet for OnEnable. On this path, Start is
    /// what later picks it up as the audio source.
    /// </summary>
    public static MasterAgent Instance {
        get {
            if(instance == null) {
                instance = (MasterAgent)FindObjectOfType(typeof(MasterAgent));
            }

            if(instance == null) {
                GameObject masterAgentObject = new GameObject("MasterAgent");
                instance = (MasterAgent)masterAgentObject.AddComponent(typeof(MasterAgent));
                masterAgentObject.AddComponent(typeof(AudioSource));
            }

            return instance;
        }
    }

    /// <summary>
    /// Set when the idle-timeout popup from NotClickCheck is confirmed.
    /// </summary>
    public bool isOpenNotClick = false;
    /// <summary>
    /// Set while the quit confirmation is open. While it is true, CancleProcess quits the app on
    /// the next back press instead of handling popups.
    /// </summary>
    public bool isQuitPopup = false;
    public bool isInappSuccess = false;
    /// <summary>
    /// HttpSend clears this on every branch that reaches the callback. While it is true, a non-200
    /// reply goes to the callback even in Login or Lobby, instead of to the error popup.
    /// </summary>
    public bool isHttpError = false;
    public bool isFirst = false;
    public bool isGoVitaminShop = false;
    public bool isQuizLab = false;
    
    public bool isRunAwayPopup;
    public bool isRunAwayQuizO;
    public bool isRunAwayQuizX;
    public bool isRunAwayResult;
    public RES_SingleStageList SinglePreLoad;
    // test
    Text FBTestText;
    
    /// <summary>
    /// Minutes per vitamin refill. VitaminCheck and VitaminChargeCheck multiply it by 60, so the
    /// default 3 gives a base of 180 seconds.
    /// </summary>
    private int remainVitamin = 3;
    /// <summary>
    /// Seconds left in the current refill countdown. VitaminTimerCheck lowers it by Time.deltaTime
    /// each frame, and OnApplicationPause lowers it by the seconds spent in the background.
    /// </summary>
    private float vitaminRemainTime = 0;
    /// <summary>
    /// Handle of the running countdown. Null means no countdown is running, and Update uses that to
    /// decide whether to start one.
    /// </summary>
    public Coroutine vitaminCheckCoroutine;

    public bool isNewRunAway;
    public RES_RunAwayRoomIn RunAwayRoomIn_res;
    public RunAwayRoom RunAway_Room;
    public List<RunAwayStepList> RunAway_StepList;

    public Queue<RES_ServerNotice> ServerNoticeQueue;

    private ApiWebSocketAgent ApiWebSocket;
    /// <summary>
    /// Its CallbackAction handles any queued API message that arrives without a callback of its
    /// own.
    /// </summary>
    public ServerWebSocketMessage ApiServerPushMessage;
    /// <summary>
    /// Update drains this queue one message per frame.
    /// </summary>
    public Queue<ServerWebSocketMessage> ApiSocketQueue;

    private GameWebSocketAgent GameWebSocket;
    public ServerWebSocketMessage GameServerPushMessage;
    /// <summary>
    /// Drained one message per frame, but only outside Lobby and while no curtain animation is
    /// playing.
    /// </summary>
    public Queue<ServerWebSocketMessage> GameSocketQueue;

    public Queue<Quest> QuestQueue;
    /// <summary>
    /// The open popup on top of the stack is the one CancleProcess and HttpSend inspect. Both match
    /// Peek().name against fixed strings, so renaming a popup GameObject changes how the back key
    /// and the loading panel treat it.
    /// </summary>
    public Stack<GameObject> PopupStack;
    public Stack<GameObject> TempPopupStack;

    /// <summary>
    /// The callback gets the body deserialized into T together with the raw HTTP status code, so
    /// callers can branch on non-200 codes that HttpSend lets through.
    /// </summary>
    public delegate void HttpRequestCallbackHandler<T>(T response, int httpStatusCode);
    /// <summary>
    /// Receives the accessToken read from the form login reply.
    /// </summary>
    public delegate void HttpFormRequestCallBackHandler(string token);
    
    /// <summary>
    /// The constructor is private, so other code cannot create this object with new. Unity creates
    /// it through AddComponent instead.
    /// </summary>
    private MasterAgent() {}
    /// <summary>
    /// The agents must exist before OnEnable and Start run, because both dereference audioAgent
    /// right away. Each agent receives this object so it can use its coroutines and logging.
    /// </summary>
    private void Awake() {
        pauseDateTime = DateTime.Now;
        
        this.audioAgent = new AudioAgent(this);
        this.logging = new LoggingAgent(this);
        this.ApiWebSocket = new ApiWebSocketAgent(this);
        this.ApiSocketQueue = new Queue<ServerWebSocketMessage>();
        this.GameWebSocket = new GameWebSocketAgent(this);
        this.GameSocketQueue = new Queue<ServerWebSocketMessage>();
        this.QuestQueue = new Queue<Quest>();
        this.ServerNoticeQueue = new Queue<RES_ServerNotice>();
        this.PopupStack = new Stack<GameObject>();
        this.TempPopupStack = new Stack<GameObject>();

        // Limits input to a single touch and keeps the screen awake. A target frame rate of -1
        // with vSync off leaves the frame rate at the platform default.
        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = -1;
        QualitySettings.vSyncCount = 0;
        this.useGUILayout = false;
        this.isFirst = false;
        // Keeps the queues, sockets and running coroutines alive across scene changes.
        DontDestroyOnLoad(this.gameObject);
        AdMobInit();
    }

    private void Start() {
        if(this.audioAgent.Audio_Source == null) {
            this.audioAgent.Audio_Source = this.gameObject.GetComponent<AudioSource>();
        }
    }

    private void Update() {
        // IS_Connection records that the API socket should be up: ApiSocketConnect sets it and
        // ApiSocketClose clears it. While it is set and the socket is neither Connected nor
        // Running, Connect() is retried every frame as long as the network is reachable.
        if(this.ApiWebSocket.IS_Connection) {
            if(!this.ApiWebSocket.SocketState.Equals(State.Connected) && !this.ApiWebSocket.SocketState.Equals(State.Running) && !Application.internetReachability.Equals(NetworkReachability.NotReachable)) {
                this.ApiWebSocket.Connect();
            }
        }

        #region 터치입력
        // Any press restarts the idle countdown. StopCoroutine with a string only stops coroutines
        // that were started with the same string, which is why NotClickCheck is always started by
        // name.
        if(Input.anyKeyDown) {
            StopCoroutine("NotClickCheck");

            this.pauseDateTime = DateTime.Now;
                    
            // The timeout is re-armed only on desktop players or in Login and Lobby. In a game
            // scene on mobile, a press stops the countdown without starting a new one.
            if(Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer) || (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby"))) {
                StartCoroutine("NotClickCheck");
            }

            if(Input.GetButtonDown("Cancel")) {
                // Android 뒤로가기 버튼 클릭
                CancleProcess();
            }
        }
        #endregion

        #region 소켓 처리하기
        // API
        if(this.ApiSocketQueue != null) {
            // Only one message is handled per frame. Three queued messages take three frames to
            // dispatch.
            if(this.ApiSocketQueue.Count > 0) {
                ServerWebSocketMessage res = this.ApiSocketQueue.Dequeue();
                // The raw payload is logged through the LoggingAgent.WebLog coroutine before it is
                // dispatched.
                StartCoroutine(LoggingAgent.WebLog(res.Data));
                // ping -> pong
                if(res.CallbackAction == null) {
                    ApiServerPushMessage.CallbackAction(res.Data);
                }
                else {
                    res.CallbackAction(res.Data);
                }
            }
        }

        // GAME
        if(this.GameSocketQueue != null) {
            if(this.GameSocketQueue.Count > 0) {
                // Game messages are held while Lobby is active or a curtain animation plays. They
                // stay queued rather than being dropped. The return leaves Update entirely, so the
                // vitamin section below is also skipped on those frames.
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    return;
                }
                if(GameInfo.IS_CurtainAnimationTime) {
                    return;
                }
                ServerWebSocketMessage res = this.GameSocketQueue.Dequeue();
                // ping -> pong
                if(res.CallbackAction == null) {
                    this.GameServerPushMessage.CallbackAction(res.Data);
                }
                else {
                    res.CallbackAction(res.Data);
                }
            }
        }
        #endregion

        #region 바이타민 읽기
        // The countdown starts on its own only outside Login and Lobby, when none is running and
        // vitamins are below the maximum. VitaminCheck then computes the starting time.
        if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login")) {
            if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                if(this.vitaminCheckCoroutine == null) {
                    if(UserInfo.userVitaminMax > UserInfo.userVitamin) {
                        VitaminCheck();
                    }
                }
            }
        }

        // Once vitamins reach the maximum, the countdown is stopped in any scene and the remaining
        // time is zeroed.
        if(this.vitaminCheckCoroutine != null) {
            if(UserInfo.userVitaminMax <= UserInfo.userVitamin) {
                SetVitaminRemainTime(0);
                VitaminCheckCoroutineStop();
            }
        }
        #endregion
    }

    /// <summary>
    /// When the object is created through Instance, this runs before the AudioSource exists, so it
    /// may leave Audio_Source null until Start runs.
    /// </summary>
    private void OnEnable() {
        // 명시적인 설정
        if(this.audioAgent.Audio_Source == null) {
            this.audioAgent.Audio_Source = this.gameObject.GetComponent<AudioSource>();
        }
    }

    #region 게임 Pause
    /// <summary>
    /// Time.timeScale 0 also freezes Time.deltaTime and WaitForSeconds. While the game is paused,
    /// the vitamin countdown and the idle timeout stop advancing.
    /// </summary>
    public void GamePause() {
        this.isPause = !this.isPause;
        Time.timeScale = this.isPause ? 0 : 1;
    }
    #endregion

    #region 앱 Pause
    /// <summary>
    /// Ignored in the Editor. A status of true means the app is going to the background, and false
    /// means it is returning.
    /// </summary>
    private void OnApplicationPause(bool status) {
        if(UnityEngine.Application.isEditor) return;
        
        #region 테스트 백버튼 처리
        if(status.Equals(true)) {
            this.pauseDateTime = DateTime.Now;
        }
        else {
            this.pauseTs = DateTime.Now - this.pauseDateTime;
            this.pauseLastTime = (long)this.pauseTs.TotalSeconds;
                
            // An absence of more than 300 seconds forces a new sign-in. The stored socket URL is
            // cleared, both sockets are closed, and OK leads to Login. Exactly 300 seconds still
            // takes the resume path below.
            if(this.pauseLastTime > 300) {
                UserInfo.apiWebsocketUrl = string.Empty;
                ApiSocketClose();
                GameSocketClose();
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, () => {
                    StartCoroutine(Helper.GoToMoveScene("Login"));
                });
            }
            else {
                // Lobby only refreshes the user info. Login does nothing.
                if(SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    PopupManager.Instance.Lobby.UserInfoRenew();
                }
                else if(!SceneManager.GetActiveScene().name.Equals("Login")) {
                    // In game scenes, the seconds spent away come off both the vitamin countdown
                    // and the active game's quiz slider. For example, 40 seconds away lowers both
                    // by 40.
                    this.vitaminRemainTime -= this.pauseLastTime;
                                    
                    if(SceneManager.GetActiveScene().name.Equals("1vs1Game")) {
                        OneVsOneGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }
                    else if(SceneManager.GetActiveScene().name.Equals("MultiBingoGame")) {
                        MultiBingoGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }
                    else if(SceneManager.GetActiveScene().name.Equals("RankingGame")) {
                        RankingGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }
                    else if(SceneManager.GetActiveScene().name.Equals("EventGame")) {
                        EventGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }
                    else if(SceneManager.GetActiveScene().name.Equals("SingleGame")) {
                        SingleGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }
                    else if(SceneManager.GetActiveScene().name.Equals("RunAwayGame")) {
                        RunAwayGameAgent.Instance.QuizTimeSlider.value -= this.pauseLastTime;
                    }

                    // The countdown is restarted whatever the vitamin count. If the time has
                    // already run down to 0 or below, VitaminTimerCheck skips its loop, zeroes the
                    // time, and asks the server for a refill check on the next frame when vitamins
                    // are below the maximum.
                    VitaminCheckCoroutineStart();

                    // Reconnects the API socket with the stored URL and token when it is not
                    // connected. An empty URL is passed through unchanged.
                    if(this.IS_ApiSocket() == false) {
                        ApiSocketConnect(UserInfo.apiWebsocketUrl, UserInfo.accessToken, () => {
                            Log("API 소켓 연결 완료 : " + UserInfo.apiWebsocketUrl);
                        });
                    }
                }
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Waits 299 seconds, closes both sockets, then waits 1 more second before the popup, so the
    /// total is 300 seconds, matching the background limit. Confirming clears PopupStack and loads
    /// Login directly. Both waits use scaled time, so GamePause freezes them.
    /// </summary>
    private IEnumerator NotClickCheck() {
        Log("NotClickCheck");

        yield return new WaitForSeconds(299);

        UserInfo.apiWebsocketUrl = string.Empty;
        ApiSocketClose();
        GameSocketClose();

        yield return new WaitForSeconds(1);

        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), false, POPUP_TYPE.OK_ONLY, () => {
            this.isOpenNotClick = true;
            this.PopupStack.Clear();
            GC.Collect();
            UserInfo.apiWebsocketUrl = string.Empty;
            SceneManager.LoadScene("Login");
        });
    }

    /// <summary>
    /// Restarts the idle countdown in any scene and on any platform, unlike the restart in Update,
    /// which is limited.
    /// </summary>
    public void SetPauseDateTime() {
        StopCoroutine("NotClickCheck");
        
        this.pauseDateTime = DateTime.Now;
        
        StartCoroutine("NotClickCheck");
    }

    #region ### AD MOB ###
    /// <summary>
    /// Acts as a request to show the next interstitial that finishes loading. OnInterstisialsLoaded
    /// clears it and shows the ad once.
    /// </summary>
    public bool isAdmobLoad = false;
    public GoogleMobileAdBanner AdMob_Banner = null;

    /// <summary>
    /// The banner is created only once and hidden as soon as it loads. The interstitial handlers
    /// are added on every call, and the first interstitial starts loading immediately.
    /// </summary>
    public void AdMobInit() {
        GoogleMobileAd.Init();

        if(this.AdMob_Banner == null) {
            this.AdMob_Banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            this.AdMob_Banner.OnLoadedAction += OnLoadedAction;
        }
        
        GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
        GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;
        GoogleMobileAd.LoadInterstitialAd();
    }
    void OnLoadedAction(GoogleMobileAdBanner banner) {
        Debug.Log("OnLoadedAction");
        this.AdMob_Banner.Hide();
    }
    /// <summary>
    /// After an interstitial closes, the next one is preloaded, so a later isAdmobLoad request can
    /// be served from it.
    /// </summary>
    void OnInterstisialsClosed() {
        UM_AdManager.ResetActions();
        GoogleMobileAd.LoadInterstitialAd();
    }
    void OnInterstisialsOpen() {
        UM_AdManager.ResetActions();
    }
    void OnInterstisialsLoaded() {
        if(isAdmobLoad) {
            isAdmobLoad = false;
            GoogleMobileAd.ShowInterstitialAd();
        }
    }
    #endregion

    #region ### 공통기능 ###
    // 뒤로가기 버튼 처리
    private void CancleProcess() {
        // In Lobby with no popups open, a visible web view is closed. Execution then continues:
        // with an empty stack and no quit popup, the same press also opens the quit prompt below.
        if(SceneManager.GetActiveScene().name.Equals("Lobby")) {
            if(this.PopupStack.Count.Equals(0)) {
                if(PopupManager.Instance.Web_View.webViewObject.GetVisibility()) {
                    PopupManager.Instance.Web_View.ViewClose();
                }
            }
        }

        // 종료 팝업 체크
        if(this.isQuitPopup == false) {
            // Destroyed popups compare equal to null in Unity. They are popped here so that Peek
            // below always sees a live popup.
            while(this.PopupStack.Count > 0 && this.PopupStack.Peek() == null) {
                this.PopupStack.Pop();
            }

            if(this.PopupStack.Count > 0) {
                // 달리기 팝업이면 닫기
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    // In Lobby, an active run-away popup has its new-game flag reset. Execution
                    // does not return, so the name checks below still apply.
                    if(PopupManager.Instance.Lobby.RunAwayLobby_Popup.activeSelf == true) {
                        PopupManager.Instance.Lobby.RunAwayLobby_Popup.GetComponent<RunAwayLobbyPopup>().isRunAwayNewGameClick = false;
                    }
                }

                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("RunAwayGame")) {
                    if(this.PopupStack.Peek().name.Equals("Quiz_Panel")) {
                        UnityEngine.GameObject.Find("RoomManager").GetComponent<RunAwayRoomManager>().ClosePopupQuiz();
                        return;
                    }
                }

                // 닫힘이 안되는 팝업
                if(this.PopupStack.Peek().name.Equals("Levelup_Panel") || this.PopupStack.Peek().name.Equals("Block_BG") || this.PopupStack.Peek().name.Equals("Loading_Panel")) { 
                    return;
                }

                #region ### 프로필 처리 ###
                // Each special popup closes through its own handler and then returns, so the
                // generic PopupClose at the end does not run for it as well.
                if(this.PopupStack.Peek().name.StartsWith("Profile_Popup")) {
                    this.PopupStack.Peek().GetComponent<ProfilePopup>().ProfileClose();
                    return;
                }
                #endregion

                #region ### 모두받기 팝업 처리 ###
                if(this.PopupStack.Peek().name.Equals("RecevieAll_Popup")) {
                    this.PopupStack.Peek().GetComponent<RecevieAllPopup>().OkClick();
                    return;
                }
                #endregion

                #region #### 모드 클릭 처리 ###
                if(this.PopupStack.Peek().name.Equals("ModeLevelUp") || this.PopupStack.Peek().name.Equals("ModeSell")) {
                    this.PopupStack.Peek().GetComponent<CharacterModePopup>().CloseClick();
                                    
                    return;
                }
                #endregion

                #region ### 설정 처리 ###
                if(this.PopupStack.Peek().name.StartsWith("Setting_Popup")) {
                    PopupManager.Instance.PopupClose(this.PopupStack.Peek());
                    return;
                }
                #endregion

                #region ### 공지 팝업 처리 ###
                // The notice popup is closed by closing the web view, not by closing the popup
                // object.
                if(this.PopupStack.Peek().name.StartsWith("Notice_Popup")) {
                    PopupManager.Instance.Web_View.ViewClose();
                    return;
                }
                #endregion

                #region ### 캐릭터 정보팝업 처리 ###
                if(this.PopupStack.Peek().name.Equals("OtherCharacterInfo")) {
                    PopupManager.Instance.Lobby.Character_Popup.EquipCharacter_Info.EquipAbilityLeft.ObjectDisable();
                    this.PopupStack.Peek().GetComponent<CharacterInfo>().Cancle_Click();
                    return;
                }
                #endregion

                // This is the fallback for every other popup name.
                PopupManager.Instance.PopupClose();
            }
            else {
                // With no popup open, Login and Lobby ask before quitting. In a game scene with
                // the game socket connected, confirming sends REQ_Out and passes the reply to
                // GameService.ProcessRun. RunAwayGame without a socket returns to the lobby
                // immediately. Other scenes confirm, play the room-exit sound and move to Lobby.
                if(SceneManager.GetActiveScene().name.Equals("Login") || SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    this.isQuitPopup = true;
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.quit"), false, POPUP_TYPE.YES_NO, () => {
                        this.QuitButtonClick();
                    });
                }
                else {
                    // 게임소켓 연결상태냐 ?
                    if(IS_GameSocket() == true) {
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), false, POPUP_TYPE.OK_CLOSE, () => {
                            GameSocketSend(new REQ_Out(), (string res) => {
                                Com.Selreria.Game.Service.GameService.Instance.ProcessRun(res);
                            });
                        });
                    } 
                    else {
                        if(SceneManager.GetActiveScene().name.Equals("RunAwayGame")) {
                            RunAwayGameAgent.Instance.RunAwayRoom_Manager.GoToLobby();
                        }
                        else {
                            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), false, POPUP_TYPE.OK_CLOSE, () => {
                                // 게임 룸 나가기
                                this.audioAgent.PlayAudio("outRoom", 1.0f);
                                StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                            });
                        }
                    }
                }
            }
        }
        else {
            // A second back press while the quit prompt is open quits without waiting for an
            // answer.
            StartCoroutine(ApplicationQuit());
        }
    }

    /// <summary>
    /// Matches the in-game branch of CancleProcess, except that RunAwayGame gets no direct return
    /// to the lobby.
    /// </summary>
    public void OutGameRoom() {
        // 게임소켓 연결상태냐 ?
        if(IS_GameSocket() == true) {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), false, POPUP_TYPE.OK_CLOSE, () => {
                GameSocketSend(new REQ_Out(), (string res) => {
                    Com.Selreria.Game.Service.GameService.Instance.ProcessRun(res);
                });
            });
        }
        else {
            // 게임 룸 나가기
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), false, POPUP_TYPE.OK_CLOSE, () => {
                this.audioAgent.PlayAudio("outRoom", 1.0f);
                StartCoroutine(Helper.GoToMoveScene("Lobby", true));
            });
        }
    }

    #region 앱 종료버튼 처리
    public void QuitButtonClick() {
        this.ButtonSoundPlay();
        StartCoroutine(ApplicationQuit());
    }

    // 0.5초 지연 후 종료
    public IEnumerator ApplicationQuit() {
        Helper.FireBaseEvent("Quit");
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }
    #endregion

    #region 팝업 열기
    public void PopupOpen(GameObject popup, bool isClose = true) {
        PopupManager.Instance.PopupOpen(popup, isClose);
    }
    #endregion

    #endregion

    #region ### HTTP ###
    /// <summary>
    /// Only the POST wrapper carries a body. GET, PUT and DELETE pass a null message, so HttpSend
    /// sends no body for them.
    /// </summary>
    public void HttpGetSend<T>(string url, HttpRequestCallbackHandler<T> HttpRequestCallback) {
        this.HttpSend(url, HTTPMethods.Get, null, HttpRequestCallback);
    }

    public void HttpPostSend<T>(string url, REQ_BaseMessage msg, HttpRequestCallbackHandler<T> HttpRequestCallback) {
        this.HttpSend(url, HTTPMethods.Post, msg, HttpRequestCallback);
    }
    
    public void HttpPutSend<T>(string url, HttpRequestCallbackHandler<T> HttpRequestCallback) {
        this.HttpSend(url, HTTPMethods.Put, null, HttpRequestCallback);
    }
    
    public void HttpDeleteSend<T>(string url, HttpRequestCallbackHandler<T> HttpRequestCallback) {
        this.HttpSend(url, HTTPMethods.Delete, null, HttpRequestCallback);
    }
    
    /// <summary>
    /// Works in three stages: it decides whether to show the loading panel, sends the request with
    /// headers and an optional JSON body, and on reply closes the panel and routes the result by
    /// status code.
    /// </summary>
    private void HttpSend<T>(string url, HTTPMethods httpMethods, REQ_BaseMessage msg, HttpRequestCallbackHandler<T> HttpRequestCallback) {
        bool is_UsedLoadingPanel = true;
        // A URL containing any entry of Helper.NotUsedLoadingPanelURL as a substring never uses
        // the panel.
        foreach(string notUsedUrl in Helper.NotUsedLoadingPanelURL) {
            if(url.Contains(notUsedUrl)) {
                is_UsedLoadingPanel = false;
                break;
            }
        }

        // In Lobby, the panel needs at least one open popup. URLs starting with shop/,
        // achievement/ or quest/ also need their own popup on top. For example, "shop/list" with
        // Quest_Popup on top shows no panel and marks the request as panel-free, so the reply
        // handler will not close it.
        if(is_UsedLoadingPanel && SceneManager.GetActiveScene().name.Equals("Lobby")) {
            if(this.PopupStack.Count > 0 &&
               ((url.StartsWith("shop/") && this.PopupStack.Peek().name.Equals("Shop_Popup")) ||
                (url.StartsWith("achievement/") && this.PopupStack.Peek().name.Equals("Achievement_Popup")) ||
                (url.StartsWith("quest/") && this.PopupStack.Peek().name.Equals("Quest_Popup")) || (!url.StartsWith("shop/") && !url.StartsWith("achievement/") && !url.StartsWith("quest/")))) {
                // The panel is found lazily: first a child named Loading_Panel under Canvas,
                // otherwise the prefab is loaded, renamed and deactivated. It is opened only if it
                // is inactive, so overlapping requests do not push it twice.
                if(PopupManager.Instance.Loading_Panel == null) {
                    Transform loadingPanelTransform = SelreriaChain.FindChild(GameObject.Find("Canvas"), "Loading_Panel");
                    if(loadingPanelTransform != null) {
                        PopupManager.Instance.Loading_Panel = loadingPanelTransform.gameObject;
                    }
                    else {
                        PopupManager.Instance.Loading_Panel = Helper.PrefabLoad("Prefabs/Popup/Loading_Panel", GameObject.Find("Canvas"));
                        PopupManager.Instance.Loading_Panel.name = "Loading_Panel";
                        PopupManager.Instance.Loading_Panel.SetActive(false);
                    }
                }

                if(PopupManager.Instance.Loading_Panel.activeSelf == false) {
                    PopupManager.Instance.PopupOpen(PopupManager.Instance.Loading_Panel, false);
                }
            }
            else {
                is_UsedLoadingPanel = false;
            }
        }
        else if(is_UsedLoadingPanel) {
            // 로딩패널을 사용해야하는 경우
            if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login")) {
                if(PopupManager.Instance.Loading_Panel == null) {
                    Transform loadingPanelTransform = SelreriaChain.FindChild(GameObject.Find("Canvas"), "Loading_Panel");
                    if(loadingPanelTransform != null) {
                        PopupManager.Instance.Loading_Panel = loadingPanelTransform.gameObject;
                    }
                    else {
                        PopupManager.Instance.Loading_Panel = Helper.PrefabLoad("Prefabs/Popup/Loading_Panel", GameObject.Find("Canvas"));
                        PopupManager.Instance.Loading_Panel.name = "Loading_Panel";
                        PopupManager.Instance.Loading_Panel.SetActive(false);
                    }
                }
            
                if(PopupManager.Instance.Loading_Panel.activeSelf == false) {
                    PopupManager.Instance.PopupOpen(PopupManager.Instance.Loading_Panel, false);
                }
            }
        }

        Log("send Url : " + Global.BASE_URL + url);
        
        // Every POST except signin (compared case-insensitively) gets msg.userId stamped once a
        // token exists, so POST callers must pass a non-null message.
        if(httpMethods.Equals(HTTPMethods.Post)) {
            // 로그인이 아니면 accessToken에 해당하는 userId를 저장
            if(!url.ToLower().Equals("signin")) {
                if(!string.IsNullOrEmpty(UserInfo.accessToken)) {
                    msg.userId = UserInfo.userId;
                }
            }
        }

        HTTPRequest request = new HTTPRequest(new System.Uri(Global.BASE_URL + url), httpMethods, (req, res) => {
            // A missing response shows the generic error popup, and the callback is never called.
            if(res == null) {
                Log(Global.BASE_URL + url + " - " + "Response is NULL");
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);

                return;
            }
                
            Log("RES : " + res.DataAsText);
            Log("RES.StatusCode : " + res.StatusCode);

            // The panel is closed only when this request decided to use it, and never in Login.
            if(is_UsedLoadingPanel) {
                if(!SceneManager.GetActiveScene().name.Equals("Login")) {
                    if(PopupManager.Instance.Loading_Panel.activeSelf) {
                        PopupManager.Instance.PopupClose(PopupManager.Instance.Loading_Panel);
                    }
                }
            }

            // 서버 점검이 있으면 강제로 종료해줌
            if(res.StatusCode.Equals(503)) {
                this.isHttpError = false;
                RES_Maintenance data = Helper.ConvertToEnt<RES_Maintenance>(res.DataAsText);
                PopupManager.Instance.CustomPopupOpen(string.Format("<size=35>Sorry for the inconvenience.\n QuizTayo is currently maintenance.\nPlease try back in <color=#FFDD00FF>{0}</color>\n Thank you for your understanding.</size>", data.endDate), false, POPUP_TYPE.OK_ONLY, () => {
                    StartCoroutine(ApplicationQuit());
                });
                return;
            }
                
            // 앱 버전업 해줌
            if(res.StatusCode.Equals(426)) {
                PopupManager.Instance.CustomPopupOpen("Press OK to update game.", false, POPUP_TYPE.OK_ONLY, () => {
                    Application.OpenURL(Global.AppUpdateURL);
                    StartCoroutine(ApplicationQuit());
                });
                return;
            }

            // 로그인에서 404 에러 => 이전에 탈퇴한 경우
            // 로그인에서 팝업 자동으로 뜨는거 처리
            if(res.StatusCode.Equals(404)) {
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login")) {
                    GameObject.Find("LoginManager").GetComponent<LoginManager>().SetIsProgress();
                }
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                return;
            }

            // A 423 reply sets Global.TargetServer to STAGE and sends the same request again. The
            // original callback then receives the reply to the resent request.
            if(res.StatusCode.Equals(423)) {
                Debug.Log("=========================>  GOTO STAGE SERVER <=========================");
                Global.TargetServer = Global.TargetServerType.STAGE;
                HttpSend(url, httpMethods, msg, HttpRequestCallback);
            }
            else {
                // A 200 reply always reaches the callback. A non-200 reply in Login or Lobby shows
                // the error popup, except signin in Login with 201 or 204, which reaches the
                // callback. Elsewhere a non-200 reply reaches the callback with its code. For
                // example, a 400 on "quest/1" shows only a popup in Lobby, but in SingleGame it
                // calls back with 400.
                if(this.isHttpError == false) {
                    if(!res.StatusCode.Equals(200)) {
                        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                            if(url.Equals("signin")) {
                                if(SceneManager.GetActiveScene().name.Equals("Login")) {
                                    if(res.StatusCode.Equals(201) || res.StatusCode.Equals(204)) {
                                        this.isHttpError = false;
                                        HttpRequestCallback(Helper.ConvertToEnt<T>(res.DataAsText), res.StatusCode);
                                    }
                                    else {
                                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                                    }
                                }
                                else {
                                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                                }
                            }
                            else {
                                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                            }
                        }
                        else {
                            this.isHttpError = false;
                            HttpRequestCallback(Helper.ConvertToEnt<T>(res.DataAsText), res.StatusCode);
                        }
                    }
                    else {
                        this.isHttpError = false;
                        HttpRequestCallback(Helper.ConvertToEnt<T>(res.DataAsText), res.StatusCode);
                    }
                } 
                else {
                    this.isHttpError = false;
                    HttpRequestCallback(Helper.ConvertToEnt<T>(res.DataAsText), res.StatusCode);
                }
            }
        });

        // Every request is sent as JSON with an Origin header. Calls other than signin also carry
        // the accessToken and userId headers once a token exists.
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.AddHeader("Origin", Global.Origin);

        if(!url.ToLower().Equals("signin")) {
            if(!string.IsNullOrEmpty(UserInfo.accessToken)) { 
                request.AddHeader("accessToken", UserInfo.accessToken);
                request.AddHeader("userId", UserInfo.userId.ToString());
            }
        }

        // The body is sent only for a non-null message, serialized by Helper.ConvertToJson and
        // encoded as UTF-8 bytes.
        if(msg != null) {
            Encoding encoding = new UTF8Encoding();
            string msgToJson = Helper.ConvertToJson(msg);
            request.RawData = encoding.GetBytes(msgToJson);
            Log("REQ : " + msgToJson);
        }
        request.Send();
    }

    /// <summary>
    /// Sends the username and password as form fields. The reply must be a JSON object with both
    /// code and accessToken. The callback runs only when code reads "200", so any other code or a
    /// missing response produces no callback at all.
    /// </summary>
    public void HttpFormSend(string url, string userName, string password, HttpFormRequestCallBackHandler HttpRequestCallback) {
        HTTPRequest request = new HTTPRequest(new System.Uri(Global.BASE_URL + url), (req, res) => {
            if(res == null) {
                Log("Response is NULL");
                return;
            }

            JObject jObject = (JsonConvert.DeserializeObject(res.DataAsText) as JObject);
            string code = jObject["code"].ToString();
            string accessToken = jObject["accessToken"].ToString();
            
            if(code.Equals("200")) {
                HttpRequestCallback(accessToken);
            }
        });

        HTTPFormBase form = new HTTPFormBase();
        form.AddField("username", userName);
        form.AddField("password", password);

        request.SetForm(form);
        request.Send();
    }
    #endregion

    #region ### API WebSocket System ###
    /// <summary>
    /// The flag is set before connecting, so Update keeps retrying the connection from now on until
    /// ApiSocketClose clears it.
    /// </summary>
    public void ApiSocketConnect(string url, string token, Action callback = null) {
        this.ApiWebSocket.IS_Connection = true;
        this.ApiWebSocket.Connect(url, token, callback);
    }
    
    public void ApiSocketSend(REQ_Socket_BaseMessage msg, Action<string> act) {
        this.ApiWebSocket.Send(msg, act);
    }

    /// <summary>
    /// Clearing the flag before Close stops Update from reopening the socket. When the flag is
    /// already clear, this does nothing.
    /// </summary>
    public void ApiSocketClose() {
        if(this.ApiWebSocket.IS_Connection) {
            this.ApiWebSocket.IS_Connection = false;
            this.ApiWebSocket.Close();
        }
    }

    /// <summary>
    /// Returns true only when the socket is flagged as wanted and reports Connected. A Running
    /// state counts as false here, even though Update does not reconnect in that state.
    /// </summary>
    public bool IS_ApiSocket() {
        if(this.ApiWebSocket.IS_Connection && this.ApiWebSocket.SocketState.Equals(State.Connected)) {
            return true;
        }
        else {
            return false;
        }
    }
    
    /// <summary>
    /// Closes the API socket, and OK on the disconnect popup leads to Login.
    /// </summary>
    public void ApiSocketErrorEvent() {
        ApiSocketClose();
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.disconnect"), false, POPUP_TYPE.OK_ONLY, () => {
            StartCoroutine(Helper.GoToMoveScene("Login", true));
        });
    }
    #endregion

    #region ### GAME WebSocket System ###
    /// <summary>
    /// Does nothing while a game socket is already connected, so repeated calls do not open a
    /// second connection.
    /// </summary>
    public void GameSocketConnect(string url, string token, Action callback = null) {
        if(IS_GameSocket()) {
            return;
        }

        this.GameWebSocket.IS_Connection = true;
        this.GameWebSocket.Connect(url, token, callback);
    }
    
    public void GameSocketSend(REQ_Socket_BaseMessage msg, Action<string> act) {
        this.GameWebSocket.Send(msg, act);
    }

    public void GameSocketClose() {
        if(this.GameWebSocket.IS_Connection) {
            this.GameWebSocket.IS_Connection = false;
            this.GameWebSocket.Close();
        }
    }
        
    public bool IS_GameSocket() {
        if(this.GameWebSocket.IS_Connection && this.GameWebSocket.SocketState.Equals(State.Connected)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The socket is always closed. The disconnect popup appears only outside Login and Lobby, so
    /// in those scenes the close happens silently.
    /// </summary>
    public void GameSocketErrorEvent() {
        GameSocketClose();
            
        if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Login")) {
            if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.disconnect"), false, POPUP_TYPE.OK_ONLY, () => {
                    // 게임 관련 정보 초기화
                    InitGameInfoAndMoveScene();
                });
            }
        }
    }
        
    /// <summary>
    /// Resets the room and player state, then moves to Lobby, or to Login when the network is
    /// unreachable.
    /// </summary>
    private void InitGameInfoAndMoveScene() {
        PlayerInfo.Clear();
        GameInfo.IS_CurtainAnimationTime = false;
        GameInfo.roomId = string.Empty;
        GameInfo.gameSocketUrl = string.Empty;
        GameInfo.serverId = 0;
        GameInfo.IS_CurtainAnimationTime = false;
        GameInfo.IS_Playing = false;
        GameInfo.IS_Waiting = true;

        this.audioAgent.PlayAudio("outRoom", 1.0f);

        if(Application.internetReachability.Equals(NetworkReachability.NotReachable)) {
            StartCoroutine(Helper.GoToMoveScene("Login", true));
        }
        else {
            StartCoroutine(Helper.GoToMoveScene("Lobby", true));
        }
            
        LogError("게임소켓 떨어져있음. 씬 이동");
    }
    #endregion

    #region ### 사운드 ###
    public void ButtonSoundPlay() {
        if(this.audioAgent != null) {
            this.audioAgent.PlayAudio("button", 1.0f);
        }
    }

    public void PlaySound(string soundName) {
        if(this.audioAgent != null) {
            this.audioAgent.PlayAudio(soundName, 1.0f);
        }
    }
    #endregion

    #region ### LOG system ###
    /// <summary>
    /// Unlike LogWarning and LogError, this logs to both the console and LoggingAgent for every
    /// target server.
    /// </summary>
    public void Log(string message) {
        Debug.Log(message);
        logging.Log(message);
    }
    
    /// <summary>
    /// Logs nothing on the PUBLISH server. Desktop players log to the console only, WebGL also
    /// writes through Debug.logger, and other platforms also pass the message to LoggingAgent.
    /// </summary>
    public void LogWarning(string message) {
        if(!Global.TargetServer.Equals(Global.TargetServerType.PUBLISH)) {
            Debug.LogWarning(message);
            if(Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer)) {
                return;
            }
            else {
                // LogMessage
                if(Application.platform.Equals(RuntimePlatform.WebGLPlayer)) {
                    Debug.logger.Log(LogType.Warning, message);
                }
                else {
                    logging.Log(message);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same routing as LogWarning, at error level.
    /// </summary>
    public void LogError(string message) {
        if(!Global.TargetServer.Equals(Global.TargetServerType.PUBLISH)) {
            Debug.LogError(message);
            if(Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer)) {
                return;
            }
            else {
                // LogMessage
                if(Application.platform.Equals(RuntimePlatform.WebGLPlayer)) {
                    Debug.logger.Log(LogType.Error, message);
                }
                else {
                    logging.Log(message);
                }
            }
        }
    }
    #endregion

    #region ### 유저 정보 갱신 ###
    /// <summary>
    /// Works only in Lobby. The LobbyManager found by object name is cached on PopupManager for
    /// later calls.
    /// </summary>
    public void GetUserInfoRefresh() {
        if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
            return;
        }

        if(PopupManager.Instance.Lobby == null) {
            PopupManager.Instance.Lobby = GameObject.Find("LobbyManager").GetComponent<LobbyManager>();
        }

        PopupManager.Instance.Lobby.GetUserInfoRefresh();
    }
    #endregion

    #region ### 비타민 관리 ###
    /// <summary>
    /// Sets the minutes per refill that the timers multiply by 60.
    /// </summary>
    public void SetRemainVitamin(int value) {
        this.remainVitamin = value;
    }

    public int GetRemainVitamin() {
        return this.remainVitamin;
    }

    public void SetVitaminRemainTime(float value) {
        this.vitaminRemainTime = value;
    }

    /// <summary>
    /// Any running countdown is stopped first, so only the newest timer is tracked in the field.
    /// </summary>
    public void VitaminCheckCoroutineStart() {
        if(this.vitaminCheckCoroutine != null) {
            StopCoroutine(this.vitaminCheckCoroutine);
        }

        this.vitaminCheckCoroutine = StartCoroutine(VitaminTimerCheck());
    }
    
    /// <summary>
    /// Clearing the field lets Update start a new countdown later.
    /// </summary>
    public void VitaminCheckCoroutineStop() {
        if(this.vitaminCheckCoroutine != null) {
            StopCoroutine(this.vitaminCheckCoroutine);
            this.vitaminCheckCoroutine = null;
        }
    }
    
    /// <summary>
    /// Runs only when no countdown is active. It starts from remainVitamin × 60 seconds and adds
    /// abilityValue minus addValue for each VIT_DEC ability. For example, 3 minutes with one
    /// VIT_DEC of abilityValue 10 and addValue 30 gives 180 + (10 − 30) = 160 seconds.
    /// </summary>
    public void VitaminCheck() {
        if(this.vitaminCheckCoroutine == null) {
            float dTime = GetRemainVitamin() * 60;

            if(UserInfo.userCharacter.abilityList != null) {
                for(int i=0; i<UserInfo.userCharacter.abilityList.Count; i++) {
                    if(UserInfo.userCharacter.abilityList[i].ability.Equals("VIT_DEC")) {
                        dTime += UserInfo.userCharacter.abilityList[i].abilityValue - UserInfo.userCharacter.abilityList[i].addValue;
                    }
                }
            }

            SetVitaminRemainTime(dTime);

            if(UserInfo.userVitaminMax > UserInfo.userVitamin) {
                VitaminCheckCoroutineStart();
            }
        }
    }
    
    /// <summary>
    /// Counts down once per frame. sec starts at −1, so the first frame always writes the Lobby
    /// labels, and after that they are rewritten only when the whole second changes. For example,
    /// 125.4 seconds gives min 2 and sec 5, shown as "2   05". Minutes wrap at 60.
    /// </summary>
    public IEnumerator VitaminTimerCheck() {
        int sec = -1;
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
            PopupManager.Instance.Lobby.VitaminTimerObject.SetActive(UserInfo.userVitaminMax > UserInfo.userVitamin);
        }

        while(this.vitaminRemainTime > 0 && UserInfo.userVitaminMax > UserInfo.userVitamin) {
            this.vitaminRemainTime -= Time.deltaTime;
            if(sec.Equals((int)this.vitaminRemainTime % 60)) {
                yield return 0;
            }
            else {
                sec = (int)this.vitaminRemainTime % 60;
                int min = (int)(this.vitaminRemainTime / 60) % 60;

                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    PopupManager.Instance.Lobby.VitaminTimerText.text = string.Format("{0}   {1:D2}", min, sec);
                    PopupManager.Instance.Lobby.VitaminColonText.text = string.Format("{0} <color=#FFFFFFFF>:</color> {1:D2}", min, sec);
                }

                yield return 0;
            }
        }

        // When the loop ends, the time is zeroed and one frame passes. Below the maximum, the
        // server is then asked for the refill state. At the maximum, the field is cleared and the
        // Lobby timer is hidden.
        this.vitaminRemainTime = 0;
        yield return 0;

        if(UserInfo.userVitaminMax > UserInfo.userVitamin) {
            VitaminChargeCheck();
        }
        else {
            this.vitaminCheckCoroutine = null;
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                PopupManager.Instance.Lobby.VitaminTimerObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// The server's vitaminRemainTime is subtracted from the full period and 2 seconds are added.
    /// For example, 3 minutes with a server value of 50 gives 180 − 50 + 2 = 132 seconds, before
    /// VIT_DEC adjustments. In Login or Lobby, HttpSend shows its own popup for a non-200 reply, so
    /// the else branch here runs only in other scenes.
    /// </summary>
    private void VitaminChargeCheck() {
        if(this.vitaminCheckCoroutine != null) {
            StopCoroutine(this.vitaminCheckCoroutine);
        }

        HttpGetSend<RES_VitaminCheck>("vitamin/" + UserInfo.userId, (RES_VitaminCheck res, int code) => {
            if(code.Equals(200)) {
                UserInfo.userVitamin = res.userVitamin;
                UserInfo.userVitaminMax = res.userVitaminMax;

                // 전체의 시간 계산
                this.vitaminRemainTime = (this.remainVitamin * 60) - res.vitaminRemainTime + 2;

                // 시간감소 능력 연산
                if(UserInfo.userCharacter.abilityList != null) {
                    for(int i=0; i<UserInfo.userCharacter.abilityList.Count; i++) {
                        if(UserInfo.userCharacter.abilityList[i].ability.Equals("VIT_DEC")) {
                            vitaminRemainTime += UserInfo.userCharacter.abilityList[i].abilityValue - UserInfo.userCharacter.abilityList[i].addValue;
                        }
                    }
                }

                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    PopupManager.Instance.Lobby.VitaminText.text = Helper.FormatComma(UserInfo.userVitamin, 0) + "/" + Helper.FormatComma(UserInfo.userVitaminMax, 0);
                }
                    
                // The countdown restarts only with time left and vitamins below the maximum.
                // Otherwise the field is cleared, so Update may start a fresh one.
                if(vitaminRemainTime > 0 && UserInfo.userVitaminMax > UserInfo.userVitamin) {
                    if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                        PopupManager.Instance.Lobby.VitaminTimerObject.SetActive(true);
                    }
                    this.vitaminCheckCoroutine = StartCoroutine(VitaminTimerCheck());
                }
                else {
                    this.vitaminCheckCoroutine = null;
                    if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                        PopupManager.Instance.Lobby.VitaminTimerObject.SetActive(false);
                    }
                }
            }
            else {
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Lobby")) {
                    PopupManager.Instance.Lobby.VitaminText.text = Helper.FormatComma(UserInfo.userVitamin, 0) + "/" + Helper.FormatComma(UserInfo.userVitaminMax, 0);
                }
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
            }
        });
    }
    #endregion

    #region ### 디바이스 ID 생성부분 ###
    /// <summary>
    /// The Firebase messaging handlers are added only on iOS and Android, and only while no token
    /// has been taken yet.
    /// </summary>
    public void DeviceIdCheckCoroutineStart() {
        // 안드로이드나 iOS일 때 디바이스 ID가 할당될 때 까지 처리해줌.
        Log("======================= DeviceIdCheckCoroutineStart ==========================");

        if(Application.platform.Equals(RuntimePlatform.IPhonePlayer) || Application.platform.Equals(RuntimePlatform.Android)) {
            if(isSetDeviceId == false) {
                Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
                Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
        }
    }

    // 토큰이 생기면 무조건 넘겨줌
    private void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token) {
        Log("======================== OnTokenReceived =======================");
        // 토큰이 들어오면 이벤트 해제
        Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;

        if(isSetDeviceId) {
            return;
        }

        Log("OnTokenReceived :::: " + token.Token);
        this.isSetDeviceId = true;
        UserInfo.deviceId = token.Token;

        REQ_SetDeviceId req = new REQ_SetDeviceId();
        req.deviceId = UserInfo.deviceId;
        req.clientPlatform = CLIENT_PLATFORM.ANDROID;
        if(Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
            req.clientPlatform = CLIENT_PLATFORM.IOS;
        }
        HttpPostSend<RES_SetDeviceId>("deviceId", req, (RES_SetDeviceId res, int code) => {
            if(code.Equals(200)) {
                Log("Device Id Set");
            }
        });
    }

    /// <summary>
    /// Only logs the sender of each incoming message.
    /// </summary>
    private void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
        Log("Received a new message from: " + e.Message.From);
    }
    #endregion
}
