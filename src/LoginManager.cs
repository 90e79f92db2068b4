/*
 * Runs the login scene. Start checks connectivity, starts the Facebook wrapper and begins loading
 * the Lobby scene in the background with activation held back. FixedUpdate then fills a progress
 * bar. Near 20% the bar stops until a sign-in starts, either on its own from a stored access token
 * or an existing Facebook session, or from the guest and Facebook buttons. Login posts to
 * "signin", fills UserInfo, opens the API websocket, then either resumes the bar or opens the
 * gender and nickname panel, whose "nickname" request also resumes it. The flags isProgress,
 * isGender and isLogin are shared by FixedUpdate and these callbacks and decide when the Lobby is
 * finally activated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using I2.Loc;
using Firebase;
using Firebase.Analytics;
using DG.Tweening;

using Newtonsoft.Json.Linq;


using SA.Common.Pattern;

using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;


public class LoginManager : MonoBehaviour
{
    // Scripts
    private MasterAgent Master = null;
    public PopupManager Popup = null;

    // UI
    public Text VersionText = null;
    public GameObject LoginPanel = null;
    public GameObject SilderPanel = null;
    public Slider LoadingSlider = null;
    public Text LoadingSliderText = null;
    public Text LoadingStateText = null;
    public GameObject ButtonsPanel = null;
    public Button GuestButton = null;
    public Button FacebookButton = null;
    public GameObject UpdatePopup = null;
    public GameObject MaintenancePopup = null;
    public Text MaintenanceText = null;

    public GameObject FacebookPanel = null;
    /// <summary>
    /// Holds two groups of gender images. The Facebook panel uses indexes 0 and 1, the guest panel
    /// uses 2 and 3; GenderSelect picks the index from the selected value and the login state.
    /// </summary>
    public Image[] GenderImage = null;
    public InputField NicknameInputField = null;
    public ButtonPress NickOkButton = null;

    public GameObject GuestPanel = null;
    public ButtonPress GenderOkButton = null;

    public Text LogText = null;      

    private bool isDeviceId = false;
    private bool isProgress = false;
    private bool isGender = false;
    private bool isNickname = false;
    private bool isLogin = false;

    private bool IsIOSandStageServer = false;

    /// <summary>
    /// Value of the selected gender button, or 0 when none is selected; NickOkButtonClick sends 1
    /// as "male" and any other value as "female".
    /// </summary>
    private int genderValue = 0;

    /// <summary>
    /// Amount added to the slider on each fixed step; it grows by itself every step, so the bar
    /// speeds up as it goes.
    /// </summary>
    private float currentProgressValue = 0;
    private string inputNickname = "";
        
    private Coroutine DeviceIdCoroutine = null;

    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    void Awake()
    {
        // The Master reference is fetched here, before Start, because the nickname listener and
        // Login use it; Login fetches it again if it is still null.
        this.Master = MasterAgent.Instance;

        UserInfo.deviceId = null;

        // Desktop players have no guest login; FixedUpdate sends them straight to Facebook sign-in
        // instead.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            this.GuestButton.gameObject.SetActive(false);
        }

        // Guests keep the nickname they already have, so any edit counts as valid and only the
        // gender choice decides the guest OK button. Facebook users must type 1 to 12 characters,
        // and the OK button is enabled only if a gender is also chosen.
        this.NicknameInputField.onValueChanged.AddListener(delegate (string nickname)
        {
            if (!Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                this.isNickname = true;
                this.GenderOkButton.SetButton(this.isGender);
            }
            else
            {
                if (nickname.Length > 0 && nickname.Length < 13)
                {
                    this.inputNickname = nickname;
                    this.isNickname = true;
                    this.NickOkButton.SetButton(this.isGender);
                }
                else
                {
                    this.isNickname = false;
                    this.NickOkButton.SetButton(false);
                }
            }
        });
    }
    
    /// <summary>
    /// The scene needs a network connection; without one a warning popup opens whose OK button
    /// quits the app, and no loading starts.
    /// </summary>
    void Start()
    {
        this.Popup = PopupManager.Instance;

        this.async = null;

        this.Master.audioAgent.stopAudio();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.Popup.isWarning = true;
            this.Popup.CustomPopupOpen(ScriptLocalization.Get("common.checkInternet"), false, POPUP_TYPE.OK_ONLY, delegate ()
            {
                this.QuitButtonClick();
            });
        }
        else
        {
            this.isLogin = false;
            this.GuestButton.enabled = true;
            this.FacebookButton.enabled = true;

            // An API socket left open from an earlier session is closed, so Login can open a new
            // one with the token it receives.
            if (MasterAgent.Instance.IS_ApiSocket())
            {
                this.Master.Log("Login ApiSocketClose");
                UserInfo.apiWebsocketUrl = string.Empty;
                MasterAgent.Instance.ApiSocketClose();
            }

            this.VersionText.text = Helper.ClientVersion();
            // OnInit is added to a static event, so OnDestroy removes it again.
            SPFacebook.OnInitCompleteAction += OnInit;

            Singleton<SPFacebook>.Instance.Init();

            Helper.sceneName = SceneManager.GetActiveScene().name;
            // The Lobby scene loads in the background now, but FixedUpdate only lets it activate
            // once the bar reaches 100 and sign-in is done.
            this.async = SceneManager.LoadSceneAsync("Lobby");
            this.async.allowSceneActivation = false;
            this.LodingStart();
        }
    }

    private AsyncOperation async = null;

    /// <summary>
    /// Advances the loading bar and acts on its thresholds. Example with the default 0.02 s fixed
    /// step: the increment grows by 0.004 each step, so after n steps the value is about
    /// 0.002·n·(n+1), which passes 19 after roughly 97 steps.
    /// </summary>
    void FixedUpdate()
    {
        if (!this.isProgress) return;

        this.currentProgressValue += Time.deltaTime * 0.2f;

        this.LoadingSlider.value += this.currentProgressValue;
        this.LoadingSliderText.text = ((int)this.LoadingSlider.value).ToString() + "%";

        // Between 90 and 100 the bar stops unless a gender is known, so a user without a profile
        // never reaches activation.
        if (this.LoadingSlider.value > 90f && this.LoadingSlider.value < 100f)
        {
            this.isProgress = this.isGender;
        }

        if (this.LoadingSlider.value >= 70f)
        {
            this.LoadingStateText.text = "Standby camera";
        }
        else if (this.LoadingSlider.value >= 50f)
        {
            this.LoadingStateText.text = "Standby performers";
        }
        else if (this.LoadingSlider.value >= 30f)
        {
            this.LoadingStateText.text = "Setup the stage";
        }
        else if (this.LoadingSlider.value >= 20f)
        {
            this.LoadingStateText.text = "Write a synopsis";
        }

        // On mobile, a stored access token starts Login early, just past 4. Login sets isLogin, so
        // this check fires only once.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!this.isGender && !this.isLogin && this.LoadingSlider.value > 4f && !string.IsNullOrEmpty(UserInfo.accessToken))
            {
                this.Login();
            }
        }

        // Near 20 the bar stops if sign-in has not begun. Desktop goes to Facebook login, mobile
        // without a token shows the buttons, and mobile with a token signs in.
        if (!this.isGender && !this.isLogin && this.LoadingSlider.value > 19f)
        {
            this.isProgress = false;
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                SPFacebook.OnFocusChangedAction += OnFocusChanged;
                SPFacebook.OnAuthCompleteAction += OnAuth;
                Singleton<SPFacebook>.Instance.Login();
            }
            else
            {
                if (string.IsNullOrEmpty(UserInfo.accessToken))
                {
                    LoginStandby();
                }
                else
                {
                    this.Login();
                }
            }

        }
        else if (!this.Master.isOpenNotClick && this.isGender && this.LoadingSlider.value >= 100f && this.async.progress >= 0.9f)
        {
            this.isProgress = false;
            // Pause time is recorded and audio, popups and the popup stack are cleared before the
            // switch, so nothing from the login scene is carried into the Lobby.
            MasterAgent.Instance.SetPauseDateTime();
            this.Master.audioAgent.stopAudio();
            this.Popup.PopupClear();
            this.Master.PopupStack.Clear();

            this.async.allowSceneActivation = true;
        }
    }

    public void SetIsProgress()
    {
        this.isProgress = false;
    }
    /// <summary>
    /// Restarts the background Lobby load with activation held back and resets the increment, but
    /// not the slider value, then shows the loading panel and resumes FixedUpdate.
    /// </summary>
    public void SetReIsProgress()
    {

        Helper.sceneName = SceneManager.GetActiveScene().name;
        this.async = SceneManager.LoadSceneAsync("Lobby");
        this.async.allowSceneActivation = false;

        this.currentProgressValue = 0f;

        this.LoginPanel.SetActive(true);
        this.SilderPanel.SetActive(true);
        this.ButtonsPanel.SetActive(false);
        this.FacebookPanel.SetActive(false);
        this.GuestPanel.SetActive(false);
        this.UpdatePopup.SetActive(false);
        this.MaintenancePopup.SetActive(false);

        this.isProgress = true;
    }

    #region ButtonsPanel
    /// <summary>
    /// Handles the end of Facebook initialisation. On mobile, an existing session signs in at once
    /// and the nickname counts as set; desktop waits for FixedUpdate to call the Facebook login.
    /// </summary>
    private void OnInit()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                UserInfo.socialId = Singleton<SPFacebook>.Instance.UserId;
                UserInfo.socialLogin = true;

                this.isNickname = true;
                this.Login();
            }
        }
    }

    /// <summary>
    /// If the wrapper is not ready yet, it is started again and this method is passed to
    /// Helper.WaitFacebookInit as the callback, so the login attempt runs later.
    /// </summary>
    public void SigninButtonClick ()
    {
        this.Master.ButtonSoundPlay();

        if (Singleton<SPFacebook>.Instance.IsInited)
        {
            // Both handlers are added on each attempt and removed in OnAuth, so each login attempt
            // holds one subscription.
            SPFacebook.OnFocusChangedAction += OnFocusChanged;
            SPFacebook.OnAuthCompleteAction += OnAuth;
            Singleton<SPFacebook>.Instance.Login();
        }
        else
        {
            Singleton<SPFacebook>.Instance.Init();
            StartCoroutine(Helper.WaitFacebookInit(this.SigninButtonClick));
        }
    }

    /// <summary>
    /// Stops game time while the Facebook dialog has focus and starts it again when focus returns.
    /// </summary>
    private void OnFocusChanged(bool focus)
    {
        if (!focus)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// The handlers are removed first, so a later attempt can add them again without running twice.
    /// </summary>
    private void OnAuth(FB_Result result)
    {
        SPFacebook.OnFocusChangedAction -= OnFocusChanged;
        SPFacebook.OnAuthCompleteAction -= OnAuth;

        this.GuestButton.enabled = true;
        this.FacebookButton.enabled = true;

        // On mobile both a live session and a user id are needed; desktop accepts a user id alone.
        // Any other case falls through to the failure popup.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Singleton<SPFacebook>.Instance.IsLoggedIn && !string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.UserId))
            {
                UserInfo.socialId = Singleton<SPFacebook>.Instance.UserId;
                UserInfo.socialLogin = true;
                this.Login();
                return;
            }
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (!string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.UserId))
            {
                UserInfo.socialId = Singleton<SPFacebook>.Instance.UserId;
                UserInfo.socialLogin = true;
                this.Login();
                return;
            }
        }

        this.Popup.CustomPopupOpen(ScriptLocalization.Get("facebook.signInFail"), false);
    }

    /// <summary>
    /// Guest sign-in. Login keeps any socialId already in UserInfo and only makes a new one when it
    /// is empty.
    /// </summary>
    public void StartButtonClick()
    {
        this.Master.ButtonSoundPlay();

        UserInfo.socialLogin = false;
        this.Login();
    }

    /// <summary>
    /// Shows the Facebook panel, with a nickname field, or the guest panel, with gender only,
    /// depending on the Facebook session. It resets the gender choice, disables both OK buttons and
    /// stops the bar, so loading waits for the nickname request.
    /// </summary>
    private void NicknameOpen()
    {
        this.LoginPanel.SetActive(false);
        this.SilderPanel.SetActive(false);
        this.ButtonsPanel.SetActive(false);
        this.FacebookPanel.SetActive(Singleton<SPFacebook>.Instance.IsLoggedIn);
        this.GuestPanel.SetActive(!Singleton<SPFacebook>.Instance.IsLoggedIn);
        this.UpdatePopup.SetActive(false);
        this.MaintenancePopup.SetActive(false);

        this.Popup.PopupClear();

        this.isGender = false;
        this.genderValue = 0;

        for (int i = 0; i < this.GenderImage.Length; i++)
        {
            this.GenderImage[i].enabled = false;
        }

        this.NickOkButton.SetButton(false);
        this.GenderOkButton.SetButton(false);

        this.isProgress = false;
    }
    #endregion

    #region FacebookPanel
    /// <summary>
    /// Pressing the selected gender again clears the choice; pressing another selects it. Example
    /// for a guest choosing 2: genderValue becomes 2 and GenderImage[3] is shown, since the offset
    /// of 2 is added only to the local value.
    /// </summary>
    public void GenderSelect(int value)
    {
        this.Master.ButtonSoundPlay();

        for (int i = 0; i < this.GenderImage.Length; i++)
        {
            this.GenderImage[i].enabled = false;
        }

        this.NickOkButton.SetButton(false);
        this.GenderOkButton.SetButton(false);

        // Every image and both OK buttons were reset just above, so clearing the choice needs
        // nothing more.
        if (this.genderValue == value)
        {
            this.isGender = false;
            this.genderValue = 0;
        }
        else
        {
            this.isGender = true;
            this.genderValue = value;
            if (!Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                value = value + 2;
            }
            // A Facebook user needs a valid nickname as well; a guest only needs the gender, so
            // the guest OK button is enabled here.
            this.GenderImage[value - 1].enabled = true;

            if (Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                this.NickOkButton.SetButton(this.isNickname);
            }
            else
            {
                this.isNickname = true;
                this.GenderOkButton.SetButton(this.isNickname);
            }

        }
    }

    public void NickOkButtonClick()
    {
        this.Master.ButtonSoundPlay();

        // Both flags must be set. A Facebook user sends the typed nickname, and a guest sends the
        // one already in UserInfo.
        if (this.isGender && this.isNickname)
        {
            this.NickOkButton.SetButton(this.isNickname);
            this.GenderOkButton.SetButton(this.isNickname);

            REQ_NickName req = new REQ_NickName();
            req.userNickname = Singleton<SPFacebook>.Instance.IsLoggedIn ? this.inputNickname : UserInfo.userNickname;
            req.userGender = this.genderValue == 1 ? "male" : "female";

            Master.HttpPostSend<RES_NickName>("nickname", req, delegate (RES_NickName res, int code)
            {
                if (code == 200)
                {
                    // Only "OK" saves the profile and resumes loading. "ALREADY_NICKNAME",
                    // "SLANG", any other result and code 201 show a popup and enable the OK
                    // buttons again for another try.
                    if (res.result != null && res.result.Equals("OK"))
                    {
                        UserInfo.userNickname = req.userNickname;
                        UserInfo.userGender   = req.userGender;

                        this.isNickname = !string.IsNullOrEmpty(UserInfo.userNickname);

                        // This flag must be false, or FixedUpdate will not activate the Lobby when
                        // the bar fills.
                        this.Master.isOpenNotClick = false;

                        this.LodingStart ();
                    }
                    else if (res.result != null && res.result.Equals("ALREADY_NICKNAME"))
                    {
                        this.Popup.CustomPopupOpen(ScriptLocalization.Get("nickname.alreadyNickname"), false);
                        this.NickOkButton.SetButton(true);
                        this.GenderOkButton.SetButton(true);
                    }
                    else if (res.result != null && res.result.Equals("SLANG"))
                    {
                        this.Popup.CustomPopupOpen(ScriptLocalization.Get("common.slang"), false);
                        this.NickOkButton.SetButton(true);
                        this.GenderOkButton.SetButton(true);
                    }
                    else
                    {
                        this.Popup.CustomPopupOpen(ScriptLocalization.Get("nickname.alreadyNickname"), false);
                        this.NickOkButton.SetButton(true);
                        this.GenderOkButton.SetButton(true);
                    }
                }
                else if (code == 201)
                {
                    this.Popup.CustomPopupOpen(ScriptLocalization.Get("nickname.alreadyNickname"), false);
                    this.NickOkButton.SetButton(true);
                    this.GenderOkButton.SetButton(true);
                }
                else
                {
                    // Any other status code shows the generic error popup, and the buttons are
                    // enabled again so the user can retry.
                    this.Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
                    this.NickOkButton.SetButton(true);
                    this.GenderOkButton.SetButton(true);
                }
            }
            );
        }
        else
        {
            if (this.isGender == false)
            {
                this.Popup.CustomPopupOpen(ScriptLocalization.Get("login.notGender"), 1);
            }
            else if (this.isNickname == false)
            {
                this.Popup.CustomPopupOpen(ScriptLocalization.Get("login.notNickName"), 1);
            }
        }
    }

    #endregion

    #region Login
    /// <summary>
    /// Sets isLogin first so FixedUpdate does not start a second sign-in. The buttons stay disabled
    /// until the server answers.
    /// </summary>
    private void Login()
    {
        this.isLogin = true;

        this.GuestButton.enabled = false;
        this.FacebookButton.enabled = false;

        UserInfo.userGender = string.Empty;

        if (string.IsNullOrEmpty(UserInfo.socialId))
        {
            // Guest id: the device identifier plus a new GUID with its dashes removed (32 hex
            // characters). It lasts for the session in UserInfo.socialId.
            UserInfo.socialId = SystemInfo.deviceUniqueIdentifier + Guid.NewGuid().ToString().Replace("-", String.Empty);
        }

        if (this.Master == null)
        {
            this.Master = MasterAgent.Instance;
        }


        // Clears the app icon badge: through the Android plugin class on Android, through the
        // notification controller on iOS.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.selreria.game.quiztayo.PluginActivity");
            jc.CallStatic("staticClearBadge");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Singleton<ISN_LocalNotificationsController>.Instance.ApplicationIconBadgeNumber(0);
        }

        REQ_Signin sendData = new REQ_Signin();
        sendData.socialId = UserInfo.socialId;
        // The token defaults to the social id. The platform branches below replace it with the
        // Facebook access token only for a social login with a non-empty token.
        sendData.socialToken = UserInfo.socialId;

        sendData.clientVersion = Application.version.ToString();

        Debug.Log("=====================================> Application.version.ToString() : " + Application.version.ToString());

        sendData.socialPlatform = UserInfo.socialLogin ? SOCIAL_PLATFORM.FACEBOOK : SOCIAL_PLATFORM.GUEST;

        if (Application.platform == RuntimePlatform.Android)
        {
            sendData.socialToken = (UserInfo.socialLogin && Singleton<SPFacebook>.Instance.AccessToken != null && !string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.AccessToken) ? Singleton<SPFacebook>.Instance.AccessToken : sendData.socialId);
            sendData.deviceId = UserInfo.deviceId;
            sendData.clientPlatform = CLIENT_PLATFORM.ANDROID;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sendData.socialToken = (UserInfo.socialLogin && Singleton<SPFacebook>.Instance.AccessToken != null && !string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.AccessToken) ? Singleton<SPFacebook>.Instance.AccessToken : sendData.socialId);
            sendData.deviceId = UserInfo.deviceId;
            sendData.clientPlatform = CLIENT_PLATFORM.IOS;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            sendData.socialToken = "test1";
            sendData.clientPlatform = CLIENT_PLATFORM.FACEBOOK;
            sendData.socialToken = (UserInfo.socialLogin && Singleton<SPFacebook>.Instance.AccessToken != null && !string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.AccessToken) ? Singleton<SPFacebook>.Instance.AccessToken : sendData.socialId);
            sendData.deviceId = SystemInfo.deviceUniqueIdentifier;
            sendData.clientPlatform = CLIENT_PLATFORM.FACEBOOK;
        }

        Master.HttpPostSend<RES_Signin>("signin", sendData,
        delegate (RES_Signin res, int code)
        {
            // Whatever the result, the bar stays stopped until the socket callback or the nickname
            // step calls LodingStart.
            this.isProgress = false;

            // Codes 200 and 201 are both success. The returned profile and access token overwrite
            // UserInfo before anything else runs.
            if (code == 200 || code == 201)
            {
                UserInfo.userId = res.userId;
                UserInfo.userNickname = res.userNickname;
                UserInfo.userGender = res.userGender;
                UserInfo.userLanguage = res.userLanguage;
                UserInfo.isBGM = res.isBGM;
                UserInfo.isFX = res.isFX;
                UserInfo.isPush = res.isPush;
                UserInfo.isInvite = res.isInvite;
                UserInfo.accessToken = res.accessToken;

                // Firebase Setting
                this.dependencyStatus = FirebaseApp.CheckDependencies();
                // If Firebase dependencies are missing, a repair is started, and analytics is
                // switched on only if the check in its continuation then passes.
                if (this.dependencyStatus != Firebase.DependencyStatus.Available)
                {
                    FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                    {
						this.dependencyStatus = FirebaseApp.CheckDependencies();
                        if (this.dependencyStatus == Firebase.DependencyStatus.Available)
                        {
                            InitializeFirebase();
                        }
                        else
                        {
                            Master.LogError("Could not resolve all Firebase dependencies: " + this.dependencyStatus);
                        }
                    });
                }
                else
                {
                    InitializeFirebase();
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    this.Master.DeviceIdCheckCoroutineStart();
                }
                
                // The server's gender flag is set before the socket opens; the callback below may
                // still set it from the stored gender.
                this.isGender = res.isGender;

                    string WebSocketURL = res.webSocketUrl;
                MasterAgent.Instance.ApiSocketConnect(WebSocketURL, UserInfo.accessToken, delegate ()
                {
                    UserInfo.apiWebsocketUrl = WebSocketURL;
                    MasterAgent.Instance.Log("API 소켓 연결 완료 : " + WebSocketURL);

                    // A stored gender that is empty or "0" means the profile is not finished, so
                    // the nickname panel opens and loading does not resume.
                    if (!string.IsNullOrEmpty(UserInfo.userGender) && UserInfo.userGender != "0")
                    {
                        if (this.isGender == false)
                        {
                            this.isGender = true;
                        }

                        this.Master.isOpenNotClick = false;

                        this.LodingStart();
                    }
                    else
                    {
                        this.NicknameOpen();
                    }

                    this.GuestButton.enabled = true;
                    this.FacebookButton.enabled = true;
                });
            }
            else if (code == 204)
            {
                this.GuestButton.enabled = true;
                this.FacebookButton.enabled = true;

                this.Popup.CustomPopupOpen(ScriptLocalization.Get("signin.notFoundUser"), true);
            }
            else
            {
                this.Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
            }
        }
        );
    }
    #endregion

    #region Firebase

    // initialize firbase
    void InitializeFirebase()
    {
        // Analytics collection is turned on only on Android and iOS.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        }
    }
    #endregion

    #region LoadProcess
    /// <summary>
    /// Shows the loading bar and resumes FixedUpdate from the current slider value and increment,
    /// which are not reset here.
    /// </summary>
    private void LodingStart()
    {
        this.LoginPanel.SetActive(true);
        this.SilderPanel.SetActive(true);
        this.ButtonsPanel.SetActive(false);
        this.FacebookPanel.SetActive(false);
        this.GuestPanel.SetActive(false);
        this.UpdatePopup.SetActive(false);
        this.MaintenancePopup.SetActive(false);
        
        PopupManager.Instance.PopupClear();
        this.isProgress = true;
    }

    /// <summary>
    /// Shows the guest and Facebook buttons after closing any open API socket, so a button press
    /// starts a fresh Login.
    /// </summary>
    private void LoginStandby()
    {
        if (MasterAgent.Instance.IS_ApiSocket())
        {
            this.Master.Log("LoginStandby Empty");
            UserInfo.apiWebsocketUrl = string.Empty;
            MasterAgent.Instance.ApiSocketClose();
        }

        this.LoginPanel.SetActive(true);
        this.SilderPanel.SetActive(false);
        this.ButtonsPanel.SetActive(true);

        this.Master.audioAgent.stopAudio();
    }
    #endregion

    /// <summary>
    /// Removes the handler from the static event added in Start, so it is not called after this
    /// object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        SPFacebook.OnInitCompleteAction -= OnInit;
    }

    public void QuitButtonClick()
    {
        this.Master.QuitButtonClick();
    }
}
