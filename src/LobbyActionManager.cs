/*
 * Runs the lobby screen. Awake sends server push messages to the API service and checks the
 * nickname length as it is typed. Start plays the lobby music and shows the guest warning, a
 * once-a-day notice and a game-service reconnect on the first entry. It then reopens whatever
 * matches the scene the player just left. The button handlers cover Facebook sign-in, sign-out and
 * friend invites, Google Play and Game Center connection with achievement sync, multiplayer and
 * run-away game entry, the quiz lab and a review reward. Most handlers send an HTTP request
 * through MasterAgent, branch on the status code and the server's result string, and open
 * localized popups through PopupManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using I2.Loc;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using SA.Common.Pattern;
using Facebook.Unity;


using Com.Selreria.Game.Support;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
public class LobbyActionManager : MonoBehaviour {
	private MasterAgent Master;
	private ApiService apiService;

	//UI
	public PopupManager Popup;

	public Text LoginQuestionText;
    public Text WeeklyInfoText;
    public Text EventInfoText;

    public WebView Web_View;
	public ShopPopup Shop_Popup;
	public Text GemInfoText;
	public GameObject SinglePopup;
    public RankingListPopup RankingList_Popup;
    public Button FBInviteButton;
    public GameObject FacebookPopup;          //facebook popup
	public InputField NicknameInputField;    	//nickname input text field
	public ButtonPress NickOkButton;        	//nickname ok button
	/// <summary>
	/// Latest text from NicknameInputField, kept up to date by the listener added in Awake and sent
	/// as the nickname by NickNameOkClick.
	/// </summary>
	private string inputNickname;
	public GameObject QuizLabNoticePopup;
	public GameObject QuizLabPopup;
	public RunAwayLobbyPopup RunAwayLobby_Popup;
	/// <summary>
	/// True while a connect started from this class is pending. OnPlayerDisconnected shows the
	/// sign-in failure popup only when it is set, so a disconnect asked for in GoogleButtonClick
	/// shows no failure popup.
	/// </summary>
	private bool isGoogleSingIn;

	public GameObject ReviewOkPopup;
	public GameObject ReviewEffectObject;
	/// <summary>
	/// Response kept when the player picks "OK" in ReviewSelect. ReviewOk later reads the received
	/// amounts from it, so ReviewOk depends on that request having completed first.
	/// </summary>
	private RES_ReviewRewardGet res_Review;

	private void Awake(){
		Master = MasterAgent.Instance;
		apiService = ApiService.Instance;

		// Push messages arrive through this callback and are passed to ApiService.ProcessRun. The
		// message object is stored on the shared MasterAgent.
		System.Action<string> callback = ApiServerPushResponse;
		ServerWebSocketMessage msg = new ServerWebSocketMessage (callback);
		Master.ApiServerPushMessage = msg;

		WeeklyInfoText.text = ScriptLocalization.Get("rankgame.weeklyLobby");
		EventInfoText.text = ScriptLocalization.Get("rankgame.eventLobby");


        // The OK button is enabled only for 1 to 12 characters. For example, a 12-character name
        // enables it, while a 13-character or empty name disables it.
        NicknameInputField.onValueChanged.AddListener((string nickname) =>{
			inputNickname = nickname;
			NickOkButton.SetButton((nickname.Length > 0 && nickname.Length < 13));
		});
    }

	// Use this for initialization
	void Start () {
		GameInfo.IS_InviteUser = false;

		Popup = PopupManager.Instance;

        WeeklyInfoText.text = ScriptLocalization.Get("rankgame.weeklyLobby");
        EventInfoText.text = ScriptLocalization.Get("rankgame.eventLobby");

        Helper.FireBaseEvent("Lobby_Join");

		// MasterAgent flag: once it is set, later runs of Start skip the guest warning, the daily
		// notice and the game-service reconnect below.
		if (!Master.isFirst) {
			Master.isFirst = true;

			if (!Singleton<SPFacebook>.Instance.IsLoggedIn) {
				Popup.isWarning = true;
				Popup.CustomPopupOpen(ScriptLocalization.Get("login.guestLogin"), false);
			}

			// Only the day of the month is stored, and the notice shows when it differs from
			// today. PlayerPrefs.GetInt returns 0 for a missing key, which never equals a day from
			// 1 to 31, so the first run always shows it.
			int noticeTime = PlayerPrefs.GetInt("notice");
			if (!noticeTime.Equals(System.DateTime.Now.Day)) {
                PlayerPrefs.SetInt("notice", System.DateTime.Now.Day);

                if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.IPhonePlayer)){
                    NaverNotice();
				}else{
					Web_View.OpenUrl(false);
				}
            }

			// The connect and disconnect handlers are subscribed before Connect, so the result
			// event is caught. Both handlers remove themselves when either one fires.
			if (UserInfo.playLogin) {
				if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
					isGoogleSingIn = true;
					UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
					UM_GameServiceManager.OnPlayerConnected    += OnPlayerConnected;
					Singleton<UM_GameServiceManager>.Instance.Connect ();
				}
            }
        }

		LoginQuestionText.text = ScriptLocalization.Get ("facebook.loginQuestion");


		// GemInfoText may be unassigned in this scene, so it is set only when present.
		if(GemInfoText != null)
			GemInfoText.text = ScriptLocalization.Get("shop.gemInfoText");

		//배경음을 재생합니다.
		Master.audioAgent.PlayAudio("lobby_bgm",1.0f);

		//게임을 종료했을 경우, 체크해야할 내용들이 있다면 확인 합니다.(SinglePopup, RankingList)
		if(Master.isGoVitaminShop){
			Master.isGoVitaminShop = false;
			Popup.Lobby.ResourceShopClick("Vitamin");
		}else if(Master.isQuizLab){
			Master.isQuizLab = false;
			ShowQuizLabPopup();
		}else if(Master.isRunAwayPopup ||  Master.isRunAwayQuizO || Master.isRunAwayQuizX || Master.isRunAwayResult) {
			MultiJoin("RunAwayGame");
		}else{
			// Helper.sceneName names the scene just left: SingleGame reopens the single popup,
			// RankingGame opens the ranking list in mode 0, EventGame opens it in mode 1, and
			// RunAwayGame opens the run-away lobby.
			if(!string.IsNullOrEmpty(Helper.sceneName)){
				if(Helper.sceneName.Equals("SingleGame")){
					Popup.PopupOpen (SinglePopup, true);
				}else if(Helper.sceneName.Equals("RankingGame")){
					RankingListShow(0);
				}else if(Helper.sceneName.Equals("EventGame")){
                    RankingListShow(1);
				}else if(Helper.sceneName.Equals("RunAwayGame")){
					MultiJoin("RunAwayGame");
				}
			}
		}
	}

	// 진입 시 Admob 광고 띄우기
	public void AdMobShow(){
		// When an interstitial is ready it is shown and the next one is requested at once.
		// Otherwise isAdmobLoad is set on MasterAgent and a load is requested.
		if(GoogleMobileAd.IsInterstitialReady){
			GoogleMobileAd.ShowInterstitialAd();
			GoogleMobileAd.LoadInterstitialAd();
		}else{
			//광고가 준비되지 않은 경우, 새로 광고를 가져옴
			MasterAgent.Instance.isAdmobLoad = true;
			GoogleMobileAd.LoadInterstitialAd();	
		}
	}

    public void NaverNotice() {
        GLink.sharedInstance().setWidgetStartPosition(false, 60);
        GLink.sharedInstance().executeHome();
    }

	private void ApiServerPushResponse(String json) {
		apiService.ProcessRun (json);
	}

	//Facebook Login Cancel
	public void FacebookLoginCancel() {
		// Ends any Facebook session, closes the top popup and shows the sign-in failure message.
		// OnAuth calls this for every login that does not fully succeed.
		if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
			Singleton<SPFacebook>.Instance.Logout ();
		}
		Popup.PopupClose ();
		Popup.CustomPopupOpen (ScriptLocalization.Get ("facebook.signInFail"), true);
	}

	//Facebook Login Button
	public void FacebookButtonClick() {
		Master.ButtonSoundPlay ();
		// Toggles the Facebook session. If the SDK is not yet initialised, it starts Init and the
		// WaitFacebookInit coroutine runs this same method again afterwards.
		if (Singleton<SPFacebook>.Instance.IsInited) {
			if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
				FacebookSignOut ();
			} else {
				FacebookSignIn ();
			}
		} else {
			Singleton<SPFacebook>.Instance.Init ();
			StartCoroutine (Helper.WaitFacebookInit (FacebookButtonClick));
		}
	}

	//Facebook Login
	public void FacebookSignIn() {
		// Both handlers are added before Login and OnAuth removes both, so each sign-in attempt
		// leaves no handler behind once it completes.
		SPFacebook.OnFocusChangedAction += OnFocusChanged;
		SPFacebook.OnAuthCompleteAction += OnAuth;

		Singleton<SPFacebook>.Instance.Login ();
	}

	//Facebook Logout
	public void FacebookSignOut(bool isMoveLoginScene = true) {
		if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
			Singleton<SPFacebook>.Instance.Logout ();
		}
		UserInfo.socialId = String.Empty;
		UserInfo.socialLogin = false;

		if (isMoveLoginScene) {
			UserInfo.userNickname = String.Empty;
			UserInfo.accessToken = String.Empty;
			UserInfo.playLogin = false;
			StartCoroutine (Helper.GoToMoveScene ("Login"));
		}
	}

	public void FacebookInvite() {
		Helper.FireBaseEvent("Facebook_InviteButton");

		if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
			// The invite button stays disabled until OnAppRequestCompleteAction turns it back on.
			// Desktop players send the request with no filter, while mobile players restrict
			// recipients to app_non_users.
			FBInviteButton.interactable = false;

			SPFacebook.OnAppRequestCompleteAction += OnAppRequestCompleteAction;
			//UI shared_dialog에서는 필터역할을 하는 token이 사용되지 않음.
			if (Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer)) {
				Singleton<SPFacebook>.Instance.SendInvite ("Suggest QuizTayo to friends", "QuizTayo", null, string.Empty, null);
			} else {
				Singleton<SPFacebook>.Instance.SendInvite ("Suggest QuizTayo to friends", "QuizTayo", new List<object> ( new string[] { "app_non_users" }), string.Empty, null);
			}
		} else {
			// When no Facebook session exists, answering yes to this popup starts FacebookSignIn.
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("facebook.notLogin"), false, POPUP_TYPE.YES_NO, delegate {
				FacebookSignIn();
			});
		}
	}

	// 페메를 통한 초대 시 보상 처리 및 결과 알림
	private void OnAppRequestCompleteAction(FB_AppRequestResult result) { 
		// The handler removes itself first, so it runs once for each invite sent.
		SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;
		FBInviteButton.interactable = true;

		if (result.IsSucceeded) {

			//수신자 리스트 만들기
			List<string> recipients = new List<string>();
			foreach (var recipient in result.Recipients) {
				string[] splitStr = recipient.Split(',');
				foreach (string s in splitStr) {
					if (!recipients.Contains (s)) {	//리스트 내 중복체크 (뽑은 리스트에는 중복을 방지)
						recipients.Add (s);
					}
				}
			}
			RequestInviteReward(recipients);
		}
	}

	private void RequestInviteReward(List<string> recipients) {
		REQ_FacebookInviteReward req = new REQ_FacebookInviteReward ();
		req.socialIdList = recipients;

		// The reply counts only with status 200 and a userId matching the current user. Anything
		// else shows the generic error.
		Master.HttpPostSend<RES_FacebookInviteReward>("facebook/invite", req, (res, code) => {
			//유효한 요청의 경우에만
			if (code.Equals (200) && res.userId.Equals (UserInfo.userId)) { // OK
				if (res.result.Equals ("OK")) {
					PopupManager.Instance.CustomPopupOpen (ScriptLocalization.Get ("facebook.inviteOK"), false);
				} else if (res.result.Equals ("ALREADY_INVITE")) {
					// On ALREADY_INVITE the response lists ids already rewarded. If all of them
					// were, a single message is shown. Otherwise the request count and the number
					// of new ids fill the format, so 5 sent with 2 already rewarded gives 5 and 3.
					int requestSocialCount = req.socialIdList.Count;
					int responseSocialCount = res.socialIdList.Count; //이미 친구 추천해서 보상을 받았음

					if (requestSocialCount.Equals (responseSocialCount)) {
						PopupManager.Instance.CustomPopupOpen (ScriptLocalization.Get ("facebook.alreadyInviteAll"), false);
					} else {
					PopupManager.Instance.CustomPopupOpen(String.Format(ScriptLocalization.Get("facebook.alreadyInvite"), requestSocialCount, requestSocialCount - responseSocialCount), false);
					
					}
				}
			} else {
                Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
			}
		});
	}

    //Facebook Login Event
    private void OnFocusChanged (bool focus) {
		// Game time is stopped while the app loses focus to the Facebook login dialog and resumes
		// when focus returns.
		if (!focus) {
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1.0f;
		}
	}

	//Facebook 로그인 이벤트
	private void OnAuth(FB_Result result) {
		SPFacebook.OnFocusChangedAction -= OnFocusChanged;
		SPFacebook.OnAuthCompleteAction -= OnAuth;

		//로그인 성공 후 정보 노출 부분
		if (result.IsSucceeded && Singleton<SPFacebook>.Instance.IsLoggedIn && !String.IsNullOrEmpty(Singleton<SPFacebook>.Instance.UserId)) {
			UserInfo.socialId = Singleton<SPFacebook>.Instance.UserId;
			UserInfo.socialLogin = true;
			Facebook.Unity.FB.ActivateApp();
			Master.HttpGetSend<RES_FacebookCheck> ("facebook/check/"+UserInfo.socialId, (res, code) => {
				if (code.Equals (200)) { // OK
					if (res.result.Equals ("OK")) {
							Popup.PopupOpen (FacebookPopup, false);
					} else if (res.result.Equals ("ALREADY_LOGINED")) {
						Popup.CustomPopupOpen (ScriptLocalization.Get ("facebook.alreadyLogin"), false, POPUP_TYPE.YES_NO, delegate {
							StartCoroutine(Helper.GoToMoveScene("Login"));	
						},delegate {
							FacebookSignOut(false);
						});
					} else {
						Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
					}
				} else {
					Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
				}
			});

		} else {						//facebook 로그인에 실패하였을 경우,
			FacebookLoginCancel();		//취소 처리합니다.
		}
	}

	//NickName Ok Button Click
	public void NickNameOkClick () {
		Popup.ButtonSoundPlay ();
		// The button is disabled to block repeat submits. Each failure branch below turns it back
		// on, while the OK branch leaves the scene.
		NickOkButton.SetButton (false);

		REQ_FacebookSignin request = new REQ_FacebookSignin();
		request.socialId = UserInfo.socialId;
		request.clientVersion = Application.version.ToString();
		// Facebook players send their SDK access token. Guests, or a Facebook session without a
		// token, send the social id as the token. clientPlatform is set only on iOS and Android.
		request.socialPlatform = UserInfo.socialLogin ? SOCIAL_PLATFORM.FACEBOOK : SOCIAL_PLATFORM.GUEST;  // 1 : 페이스북  3: 게스트
		request.userNickname = inputNickname;
		request.socialToken = UserInfo.socialLogin && Singleton<SPFacebook>.Instance.AccessToken != null ? Singleton<SPFacebook>.Instance.AccessToken : request.socialId;
		request.deviceId = UserInfo.deviceId;
		if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			request.clientPlatform = CLIENT_PLATFORM.IOS;
		} else if (Application.platform.Equals (RuntimePlatform.Android)) {
			request.clientPlatform = CLIENT_PLATFORM.ANDROID;
		}

		//signin http request
        Master.HttpPostSend<RES_FacebookSignin> ("signin", request, (response, code) => {
			if (code.Equals (200)) { //ok
				if(response.result == null) {
					NickOkButton.SetButton (true);
					Popup.CustomPopupOpen(ScriptLocalization.Get ("facebook.signInFail"), false);
				}else if (response.result.Equals ("OK")) {
					// On OK the returned profile and access token are copied into UserInfo and the
					// review prompt prefs are reset to 0. The Login scene is then reloaded.
					UserInfo.userId = response.userId;
					UserInfo.userNickname = response.userNickname;
					UserInfo.userGender = response.userGender;
					UserInfo.userLanguage = response.userLanguage;
					UserInfo.isBGM = response.isBGM;
					UserInfo.isFX = response.isFX;
					UserInfo.isPush = response.isPush;
					UserInfo.isInvite = response.isInvite;
					UserInfo.accessToken = response.accessToken;
					Master.audioAgent.stopAudio ();

					PlayerPrefs.SetInt("SingleReview", 0);
					PlayerPrefs.SetInt("SingleReviewLater", 0);

					StartCoroutine(Helper.GoToMoveScene("Login"));
				} else if (response.result.Equals ("ALREADY_NICKNAME")) {
					NickOkButton.SetButton (true);
					Popup.CustomPopupOpen(ScriptLocalization.Get("nickname.alreadyNickname"), false);
				} else if(response.result.Equals ("SLANG")) {
					NickOkButton.SetButton (true);
					Popup.CustomPopupOpen(ScriptLocalization.Get("common.slang"), false);
				}
			} else {
				NickOkButton.SetButton (true);
				Popup.CustomPopupOpen(ScriptLocalization.Get("facebook.signInFail"), false);
			}

		});
	}

	//Google Login Event
	private void OnPlayerDisconnected() {
		// Both connection handlers are removed on either outcome, so one Connect call leaves no
		// subscription behind.
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.OnPlayerConnected    -= OnPlayerConnected;

		if(isGoogleSingIn) {
			isGoogleSingIn = false;
			Popup.CustomPopupOpen(ScriptLocalization.Get("google.signInFail"), false);
		} 
		UserInfo.playLogin = false;
		Popup.settingPopup.GoogleText.text = "SIGN IN";
		Popup.settingPopup.IosText.text = "SIGN IN";
	}

	//Google Login Event
	private void OnPlayerConnected() {
		isGoogleSingIn = false;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.OnPlayerConnected    -= OnPlayerConnected;
		Popup.settingPopup.GoogleText.text = "SIGN OUT";
		Popup.settingPopup.IosText.text = "SIGN OUT";
		UserInfo.playLogin = true;
		// Started by name, so the achievement sync can also be stopped by name.
		StartCoroutine ("SignInAfter");
	}

	IEnumerator SignInAfter() {
		// Waits one second after the connect before syncing achievements.
		yield return new WaitForSeconds (1f);

		//달성목록 로드를 어차피 gpgs, c간 다르게 적용해야하니 여기서 별도로 해 주도록함.
		Popup.Lobby.AchievementList.Sort (new CompareAsc ());
		for (int i = 0; i < Popup.Lobby.AchievementList.Count; i++) {
			if(Application.platform.Equals(RuntimePlatform.Android)) {
				if (Singleton<GooglePlayManager>.Instance.Achievements.Count < i || UltimateMobileSettings.Instance.GetAchievementById(Popup.Lobby.AchievementList[i].googleId) == null) {
					UM_Achievement a = new UM_Achievement ();
					a.id = Popup.Lobby.AchievementList [i].googleId;
					a.AndroidId = Popup.Lobby.AchievementList [i].googleId;
					UltimateMobileSettings.Instance.AddAchievement (a);
				}
			} 
			if(Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
				if (GameCenterManager.Achievements.Count < i || UltimateMobileSettings.Instance.GetAchievementById(Popup.Lobby.AchievementList[i].iosId) == null) {
					UM_Achievement a = new UM_Achievement ();
					a.id = Popup.Lobby.AchievementList [i].iosId;
					a.IOSId = Popup.Lobby.AchievementList [i].iosId;
					UltimateMobileSettings.Instance.AddAchievement (a);
				}
			}
			if (Popup.Lobby.AchievementList [i].isReward) {
				if(Application.platform.Equals(RuntimePlatform.Android)) {
					Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(Popup.Lobby.AchievementList[i].googleId, 100.0f);
				} else if(Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
					Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(Popup.Lobby.AchievementList[i].iosId, 100.0f);
				}
			}
		}
		// After one more frame, if the top popup on MasterAgent's stack is Achievement_Popup, the
		// platform achievement UI is shown again.
		yield return 0;
		//restore achievement 요청 후 달성도 팝업이 열려있다면? 다시 로드 하도록 한다.
		if(Master.PopupStack.Count > 0) {
			if(Master.PopupStack.Peek().name.Equals("Achievement_Popup")) {
				Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
			}
		}
	}

	public void GoogleButtonClick () {
		Master.ButtonSoundPlay ();

		if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			// When connected, this disconnects and subscribes only the disconnect handler without
			// setting isGoogleSingIn. Otherwise it starts a connect that shows the failure popup
			// if it fails.
			if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
				Singleton<UM_GameServiceManager>.Instance.Disconnect ();
			} else {
				isGoogleSingIn = true;
				UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
				UM_GameServiceManager.OnPlayerConnected    += OnPlayerConnected;
				Singleton<UM_GameServiceManager>.Instance.Connect ();
			}
		}
	}

	//업적팝업 
	public void AchivementOpen() {
		// When not connected, tapping achievements starts a Google or Game Center connect instead
		// of opening the achievement UI.
		if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate.Equals (UM_ConnectionState.CONNECTED)) {
			Com.Selreria.Game.Support.Helper.FireBaseEvent("Achievement_Google");
			Master.ButtonSoundPlay ();
			Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
		} else {
			GoogleButtonClick();
		}
	}
	
	//랭킹리스트 visible(mode = 0(랭킹), 1(이벤트))
	public void RankingListShow(int mode) {
        // The mode is set before opening, so the popup sees 0 for ranking or 1 for event.
        RankingList_Popup.mode = mode;
		Popup.PopupOpen (RankingList_Popup.gameObject, false);
	}

	//CS 
	public void CSButtonAct(){
		string version = string.Empty;
		version = Helper.ClientVersion();
		// The mail body holds today's date, nickname, client version, OS and device model,
		// followed by an empty contents line for the player to fill in.
		string date = String.Format("{0:dd/MM/yyyy}",DateTime.Now);
		string subject = "Subject : ";
		string body = date+"\nGame Name : QuizTayo\nNickName : "+UserInfo.userNickname+"\nClient version : "+version+"\nOS version : "+SystemInfo.operatingSystem+"\nDevice Model : "+SystemInfo.deviceModel + "\n\nContents : ";

		Application.OpenURL("mailto:support@quizhelp.example?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
	}

	private string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void MultiJoin(string sceneName) {
        // RunAwayGame only swaps local popups. Other modes ask multiGame/in, sending VS for
        // 1vs1Game and MultiBingo for anything else. A non-200 reply does nothing.
        if (sceneName.Equals("RunAwayGame"))
        {
            Popup.PopupClose(Popup.Lobby.RunAwayMessage_Popup);
            Popup.PopupOpen(RunAwayLobby_Popup.gameObject);
        }
        else { 
		Master.HttpGetSend<RES_MultiStageIn>("multiGame/in/"+UserInfo.userId+"/"+(sceneName.Equals("1vs1Game") ? "VS" : "MultiBingo"), (res, code) => {
			if (code.Equals (200)) { // OK
				if(res.result.Equals("OK")) {
					Helper.FireBaseEvent(sceneName + "_Join");
                    if (sceneName.Equals("1vs1Game")) {
							// The tutorial is shown instead of entering only when the server
							// reports it unfinished and no local Tutorial pref is stored.
							if(res.isVsTutorial == false && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_1vs1"))) {
								Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.VS, false);
							} else {
								StartCoroutine(Helper.GoToMoveScene(sceneName));
							}	
					} else if(sceneName.Equals("MultiBingoGame")){
							if(res.isMultiBingoTutorial == false && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_MultiBingo"))) {
								Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.MULTIBINGO, false);
							} else {
								StartCoroutine(Helper.GoToMoveScene(sceneName));
							}
                    } else {
						StartCoroutine(Helper.GoToMoveScene(sceneName));
                    }
				} else if(res.result.Equals("NOT_ENOUGH_VITAMIN")) {
					Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughVitaminGoBuy"), false, POPUP_TYPE.YES_NO, delegate {
						Popup.Lobby.ResourceShopClick("Vitamin");
					});
				}
			}
			res = null;
		});
        }
    }

	public void RunAwayNewGame(){
        // Guards against double taps with a flag on the run-away lobby popup. A touch block covers
        // the screen while the request runs.
        if (RunAwayLobby_Popup.isRunAwayNewGameClick){
            return;
        }
        RunAwayLobby_Popup.isRunAwayNewGameClick = true;
		Popup.TouchBlockEnable();
		Master.ButtonSoundPlay();

        // With no new-game slots left, the max-room message is shown without contacting the
        // server.
        if (RunAwayLobby_Popup.MyTurnPrefabs.NewGameNum < 1) {
			Popup.PopupClose(Popup.TouchBlockObject);
            Popup.CustomPopupOpen(ScriptLocalization.Get("runaway.Max_Room"), false);
            return;
		}

        Master.HttpGetSend<RES_RunAwayStageCheck>("runaway/check/" + UserInfo.userId, (res, code) => {
            if (code.Equals(200)) {
                if (res.result.Equals("OK")) {
                    Helper.FireBaseEvent("RunAwayGame_Join");
                    // On OK the touch block stays up and the flag stays set while RequestMatching
                    // runs.
                    RequestMatching();
                }
                else if (res.result.Equals("NOT_ENOUGH_VITAMIN")) {
					Popup.PopupClose(Popup.TouchBlockObject);
					Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughVitaminGoBuy"), false, POPUP_TYPE.YES_NO, delegate {
						Popup.Lobby.ResourceShopClick("Vitamin");
						RunAwayLobby_Popup.isRunAwayNewGameClick = false;
					},delegate {
						RunAwayLobby_Popup.isRunAwayNewGameClick = false;
					});
				}
                else if (res.result.Equals("MAX_GAMEROOM")) {
                    Popup.PopupClose(Popup.TouchBlockObject);
                    Popup.CustomPopupOpen(ScriptLocalization.Get("runaway.Max_Room"), false, POPUP_TYPE.OK_ONLY, delegate {
                        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
                    });
                }else {
                    // For an unknown result or a failed request, the flag is cleared after a short
                    // delay and the touch block is closed at once.
                    StartCoroutine("RunAwayNewGameClickRefresh");
                    Popup.PopupClose(Popup.TouchBlockObject);
                }
            }else {
                StartCoroutine("RunAwayNewGameClickRefresh");
                Popup.PopupClose(Popup.TouchBlockObject);
            }
            res = null;
        });
    }
    /// <summary>
    /// Clears the double-tap flag half a second later, so taps right after a failure are still
    /// ignored.
    /// </summary>
    IEnumerator RunAwayNewGameClickRefresh() {
        yield return new WaitForSeconds(0.5f);
        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
    }


    public void RequestMatching() {
        REQ_RequestMatching req = new REQ_RequestMatching();
        req.gameType = GAME_TYPE.Runaway;
        // OK refreshes the run-away lobby list. The named failures close the touch block and clear
        // the flag once the player dismisses the popup.
        Master.HttpPostSend<RES_RequestMatching>("requestMatching", req, (res, code) => {
            if (code == 200) {
                if(res.result == "OK") {
                    RunAwayLobby_Popup.Request_RunAwayLobby();
                }
                else if (res.result == "ALREADY_START") {
                    Popup.PopupClose(Popup.TouchBlockObject);
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("runaway.ALREADY_START"), false, POPUP_TYPE.OK_ONLY, delegate {
                        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
                    });
                }
                else if (res.result == "NOT_ENOUGH_VITAMIN") {
                    Popup.PopupClose(Popup.TouchBlockObject);
                    Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO, delegate {
                        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
                        Popup.Lobby.ResourceShopClick("Vitamin");
                    }, delegate {
                        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
                    });
                }
                else if (res.result == "NOT_FOUND_USER") {
                    Popup.PopupClose(Popup.TouchBlockObject);
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.nicknameCheck"), false, POPUP_TYPE.OK_ONLY, delegate {
                        RunAwayLobby_Popup.isRunAwayNewGameClick = false;
                    });
                }
                else {
                    StartCoroutine("RunAwayNewGameClickRefresh");
                    Popup.PopupClose(Popup.TouchBlockObject);
                }
            }else {
                StartCoroutine("RunAwayNewGameClickRefresh");
                Popup.PopupClose(Popup.TouchBlockObject);
            }
        });
    }

	public void RunAwayRoomIn(){
		// On OK the response is stored on MasterAgent before the scene change, so the run-away
		// scene can read it. END_GAME refreshes the lobby list after the player confirms.
		Master.HttpGetSend<RES_RunAwayRoomIn>("runAwayGame/in/" + UserInfo.userId+"/" + GameInfo.roomId, (res, code) => {
			if(code.Equals(200)){
				if(res.result.Equals("OK")){
					Master.RunAwayRoomIn_res = res;
					StartCoroutine(Helper.GoToMoveScene("RunAwayGame"));
				}
                else if (res.result.Equals("END_GAME"))
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("runaway.END_GAME"), true, POPUP_TYPE.OK_ONLY, delegate {
						RunAwayLobby_Popup.Request_RunAwayLobby();
					});
				}
			}
		});
	}

	public void QuizLabButton () {
		// On mobile the quiz lab notice needs a Facebook session, and the SDK is initialised first
		// with this method retried, as in FacebookButtonClick. Other platforms open the notice
		// directly.
		if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			if (Singleton<SPFacebook>.Instance.IsInited) {
				if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
					Popup.PopupOpen (QuizLabNoticePopup, true);
				} else {
					Popup.CustomPopupOpen (ScriptLocalization.Get ("quizlab.facebook"), true, POPUP_TYPE.YES_NO, delegate {
						FacebookSignIn ();
					});
				}
			} else {
				Singleton<SPFacebook>.Instance.Init ();
				StartCoroutine (Helper.WaitFacebookInit (QuizLabButton));
			}
		} else {
			Popup.PopupOpen (QuizLabNoticePopup, true);
		}
	}
	public void ShowQuizLabPopup () {
		Popup.PopupOpen (QuizLabPopup, true);
	}
	public void RunAwayResult_Lobby() {
		// Closes the top popup and reopens the run-away lobby.
		Popup.PopupClose ();
		Popup.PopupOpen (Popup.Lobby.RunAwayLobby_Popup);
	}

	public void ReviewSelect(string select) {
		REQ_ReviewRewardGet req = new REQ_ReviewRewardGet ();
		req.select = select;

		Master.HttpPostSend<RES_ReviewRewardGet>("review/get", req, (res, code)=> {
			if(code.Equals(200)) {
                // Every 200 reply updates the currency totals. OK keeps the response, opens
                // Global.AppUpdateURL and shows ReviewOkPopup. LATER stores 1 and today's day, NO
                // stores 2, and both refresh user info and close the popup.
                UserInfo.userGem = res.userGem;
                UserInfo.userGold = res.userGold;
                UserInfo.userVitamin = res.userVitamin;
                UserInfo.userQuizPoint = res.userQuizPoint;
				if(select.Equals("OK")) {
					res_Review = res;

					//appUpdate URL --> Global 에서 처리.. ePackType에 따라..
					Application.OpenURL(Global.AppUpdateURL);
					Popup.PopupOpen (ReviewOkPopup, true);
				} else {
					if(select.Equals("LATER")) {
						PlayerPrefs.SetInt("SingleReview", 1);
						PlayerPrefs.SetInt("SingleReviewLater", System.DateTime.Now.Day);
					} else if(select.Equals("NO")) {
						PlayerPrefs.SetInt("SingleReview", 2);
					}

					Popup.Lobby.GetUserInfoRefresh();
					Popup.PopupClose();
				}

			}
		});
	}

	public void ReviewOk() {
		// Plays one particle effect for each reward above zero, with index 0 for gem, 1 for gold,
		// 2 for vitamin and 3 for quiz point. The review popup then closes 1.5 seconds later.
		if(res_Review.recevieGem > 0) {
			Helper.EffectParticle(0, ReviewEffectObject, res_Review.recevieGem);
		}
		if(res_Review.recevieGold > 0) {
			Helper.EffectParticle(1, ReviewEffectObject, res_Review.recevieGold);
		}
		if(res_Review.recevieVitamin > 0) {
			Helper.EffectParticle(2, ReviewEffectObject, res_Review.recevieVitamin);
		}
		if(res_Review.recevieQuizPoint > 0) {
			Helper.EffectParticle(3, ReviewEffectObject, res_Review.recevieQuizPoint);
		}
		EndRewardEffect ();
	}

	public void EndRewardEffect () {
		StartCoroutine ("RewardEffectEnd");
	}

	IEnumerator RewardEffectEnd() {
		yield return new WaitForSeconds (1.5f);
		Popup.PopupClose (ReviewOkPopup);
	}
}
