/*
 * Runs the client side of a one-versus-one quiz room: the waiting room, matchmaking, the quiz
 * rounds, the result popup and rematch offers. Button handlers send requests over the game socket
 * or HTTP through MasterAgent, and socket replies go to GameService.ProcessRun, which calls back
 * into the public methods here. FixedUpdate drives the quiz countdown slider, the chat cooldown
 * fill and the point counters on both sign boards. Shared GameInfo, UserInfo and PlayerInfo flags
 * record the phase, and VsGameStop resets them. A coroutine started by name, MoveToLoginScene,
 * returns an idle user to the Login scene, so each action that shows activity stops or restarts
 * it.
 */
using I2.Loc;
using DG.Tweening;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OneVsOneGameAgent : GameAgent
{
	/// <summary>
	/// Cached singleton behind Instance; filled on first access, not in Awake.
	/// </summary>
	private static OneVsOneGameAgent instance = null;

	private MasterAgent masterAgent;

	public Camera mainCamera;

	/// <summary>
	/// Quiz phase of this room only: PLAY lets FixedUpdate run the timer and lets SelectExample
	/// accept an answer, and RESULT blocks both. GameInfo.GameState is a separate value, set
	/// through GameStateChage.
	/// </summary>
	public GAME_STATE GameState;

	public GameObject UserProfile_Left;

	public GameObject UserProfile_Right;

	public GameObject O_Object;

	public GameObject X_Object;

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

	/// <summary>
	/// Set elsewhere to start the chat cooldown; FixedUpdate clears it once the fill passes the
	/// last threshold.
	/// </summary>
	public bool IsChatCoolTime;

	/// <summary>
	/// Index of the next threshold in CoolTimer, and of the label in CoolTimeText that goes with
	/// it; goes back to 0 when the cooldown ends.
	/// </summary>
	private int CoolTimeIndex;

	/// <summary>
	/// Fill amounts at which the cooldown label changes. The fill grows by 0.3 per second, so each
	/// threshold is about 1.11 s after the previous one and the cooldown lasts about 3.3 s.
	/// </summary>
	private float[] CoolTimer = new float[3]
	{
		0.333f,
		0.666f,
		0.999f
	};

	/// <summary>
	/// Label shown as each CoolTimer threshold is passed, at the same index.
	/// </summary>
	private string[] CoolTimeText = new string[3] { "2", "1", "0" };

	public Sprite[] NumberSpriteList;

	private bool IsMySignBoardAnimation;

	private bool IsPlayerSignBoardAnimation;

	/// <summary>
	/// Number shown on the left sign board while it counts up toward GameInfo.totalPoint.
	/// </summary>
	private long CurrentPoint_L = 0L;

	/// <summary>
	/// Number shown on the right sign board while it counts up toward PlayerInfo.totalPoint.
	/// </summary>
	private long CurrentPoint_R = 0L;

	public GameObject CountPopup;

	public ScoreBoard ScoreBoard;

	/// <summary>
	/// Set just before the REQ_Out reply is processed in GotoWaitingRoom; cleared by InitGame.
	/// </summary>
	public bool Is_GotoWaitingRoom;

	/// <summary>
	/// Countdown index for NumberAnimation; it starts at 5 and also selects the sprite from
	/// NumberSpriteList.
	/// </summary>
	private int RetryCount = 5;

	/// <summary>
	/// When true at the end of the 8.5 s wait in ShowCurtainAnimation, the game start animation is
	/// skipped and the flag is cleared.
	/// </summary>
	private bool Is_StopCurtainAnimation = false;

	public Button Out_Button;

	public GameObject TopMenu;

	/// <summary>
	/// Handle of the game start animation coroutine, kept so StopCurtainAnimation can stop it.
	/// </summary>
	private Coroutine Cutaincoroutine;

	/// <summary>
	/// Handle of ShowAnimationAndCategory, kept for StopCurtainAnimation.
	/// </summary>
	private Coroutine ShowAnimation;

	public static OneVsOneGameAgent Instance
	{
		// Uses the component already in the scene if there is one; otherwise it creates a new
		// GameObject with this component, so the result is never null.
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType(typeof(OneVsOneGameAgent)) as OneVsOneGameAgent;
			}
			if (instance == null)
			{
				GameObject obj = new GameObject("OneVsOneGameAgent");
				instance = obj.AddComponent(typeof(OneVsOneGameAgent)) as OneVsOneGameAgent;
			}
			return instance;
		}
	}

	private void Awake()
	{
		// The reference is taken in Awake so that Start and every handler can use it.
		masterAgent = MasterAgent.Instance;
	}

	private void Start()
	{
		masterAgent.audioAgent.PlayAudio("enterRoom", 1f);
		InitWaitingRoom();
		GameInfo.IS_Join = false;
		Debug.Log("===========> GameInfo.roomId : " + GameInfo.roomId);
		Debug.Log("===========> GameInfo.gameSocketUrl : " + GameInfo.gameSocketUrl);
		Debug.Log("===========> GameInfo.serverId : " + GameInfo.serverId);
		// Stops a WaitRoomAllButtonON call that is still scheduled, so it does not fire in the new
		// room.
		if (IsInvoking("WaitRoomAllButtonON"))
		{
			Debug.Log("WaitRoomAllButtonON 이 실행중임");
			CancelInvoke("WaitRoomAllButtonON");
		}
		// An invited user joins the room at once over the game socket, using the server id kept in
		// GameInfo; the reply goes to GameService.
		if (GameInfo.IS_InviteUser)
		{
			Debug.Log("씬전환 후 Awake 에서 조인 요청");
			REQ_Join rEQ_Join = new REQ_Join(GameInfo.serverId);
			rEQ_Join.gameType = GAME_TYPE.VS;
			rEQ_Join.isInvite = true;
			MasterAgent.Instance.GameSocketSend(rEQ_Join, delegate(string response)
			{
				GameService.Instance.ProcessRun(response);
			});
		}
		else
		{
			// An uninvited user starts in an empty waiting room, so the idle timer starts and any
			// old room address is cleared.
			StartMoveToLoginScene();
			GameInfo.roomId = string.Empty;
			GameInfo.gameSocketUrl = string.Empty;
			GameInfo.serverId = 0;
		}
		// These flags are set after either branch and mark the room as ready and waiting, not
		// playing.
		GameInfo.IS_Ready = true;
		GameInfo.IS_Playing = false;
		GameInfo.IS_Waiting = true;
		GameInfo.IS_CurtainAnimationTime = false;
	}

	private void FixedUpdate()
	{
		// Quiz countdown: the slider value is the seconds left, counted down by Time.deltaTime,
		// which is the fixed step inside FixedUpdate.
		if (GameState == GAME_STATE.PLAY)
		{
			// At 4 s or less the clock and bar warning animation is started once, guarded by
			// IsTimeOutAnimationPlay.
			if (QuizTimeSlider.value <= 4f && !IsTimeOutAnimationPlay)
			{
				ClockAndTimeBarAnimationON();
			}
			// Below 0.3 s the answer buttons are turned off, so a tap at the last moment cannot
			// send an answer.
			if (QuizTimeSlider.value <= 0.3f)
			{
				AllButtonInActive();
				// At zero the quiz moves to RESULT and the method returns, so the cooldown and
				// sign board updates skip this step.
				if (QuizTimeSlider.value <= 0f)
				{
					ClockAndTimeBarAnimationOFF();
					GameState = GAME_STATE.RESULT;
					return;
				}
			}
			QuizTimeSlider.value -= Time.deltaTime;
		}
		if (IsChatCoolTime)
		{
			// Chat cooldown: the fill grows by 0.3 per second. Each time it passes the next
			// CoolTimer threshold, the matching label is shown; after the third, the cooldown ends
			// and ChatPopup.StopCoolTime runs.
			ChatPopup.CoolTimeImage.fillAmount += Time.deltaTime * 0.3f;
			if (CoolTimer[CoolTimeIndex] < ChatPopup.CoolTimeImage.fillAmount)
			{
				ChatPopup.CoolTimeText.text = CoolTimeText[CoolTimeIndex];
				CoolTimeIndex++;
				if (CoolTimeIndex == CoolTimer.Length)
				{
					CoolTimeIndex = 0;
					IsChatCoolTime = false;
					StartCoroutine(ChatPopup.StopCoolTime());
				}
			}
		}
		// Left sign board count-up at 500 points per second. For example, going from 1000 to 1600
		// takes 1.2 s, or 10 points per step with a 0.02 s fixed step. When it reaches the target,
		// the exact total is shown and the counter is reset.
		if (IsMySignBoardAnimation)
		{
			if (CurrentPoint_L >= GameInfo.totalPoint)
			{
				Profile.UserPoint_L.text = Helper.FormatComma(GameInfo.totalPoint);
				CurrentPoint_L = 0L;
				IsMySignBoardAnimation = false;
				Profile.SignBoard_L.StopSignBoardAnimation();
			}
			else
			{
				CurrentPoint_L += (long)(Time.deltaTime * 500f);
				Profile.UserPoint_L.text = Helper.FormatComma(int.Parse(CurrentPoint_L.ToString()));
			}
		}
		// Right sign board count-up, the same as the left but aimed at PlayerInfo.totalPoint.
		if (IsPlayerSignBoardAnimation)
		{
			if (CurrentPoint_R >= PlayerInfo.totalPoint)
			{
				Profile.UserPoint_R.text = Helper.FormatComma(PlayerInfo.totalPoint);
				CurrentPoint_R = 0L;
				IsPlayerSignBoardAnimation = false;
				Profile.SignBoard_R.StopSignBoardAnimation();
				return;
			}
			CurrentPoint_R += (long)(Time.deltaTime * 500f);
			Profile.UserPoint_R.text = Helper.FormatComma((int)CurrentPoint_R);
		}
	}

	public void SetIs_StopCurtainAnimation(bool isStop)
	{
		Is_StopCurtainAnimation = isStop;
	}

	public void StartSignboardPointUp_L(long getPoint)
	{
		// When the left count-up is already running, only the target is raised; the counter keeps
		// climbing from where it is to the new total.
		if (IsMySignBoardAnimation)
		{
			GameInfo.totalPoint += getPoint;
			return;
		}
		// The count starts from the old total, so only the newly gained points are animated.
		CurrentPoint_L = GameInfo.totalPoint;
		GameInfo.totalPoint += getPoint;
		IsMySignBoardAnimation = true;
	}

	public void StartSignboardPointUp_R(long getPoint)
	{
		// The right board always restarts from the opponent's current total and then raises the
		// target.
		CurrentPoint_R = PlayerInfo.totalPoint;
		PlayerInfo.totalPoint += getPoint;
		IsPlayerSignBoardAnimation = true;
	}

	/// <summary>
	/// Resets the waiting room: left profile, notice, buttons, a "?" placeholder for the empty
	/// right seat, no chosen categories, then InitGame and finally the waiting room panels.
	/// </summary>
	public void InitWaitingRoom()
	{
		InitProfile();
		ShowNotice();
		waitRoomProfile.AllButtonON();
		waitRoomProfile.UserNickname_R.text = "?";
		waitRoomProfile.UserLevelPrefab_R.gameObject.SetActive(false);
		waitRoomProfile.Skeleton_Graphic_R.skeletonDataAsset = null;
		waitRoomProfile.Skeleton_Graphic_R.enabled = false;
		waitRoomProfile.NoUserImage.SetActive(true);
		// Removes the right profile button's handlers so that an empty seat opens no profile.
		waitRoomProfile.ProfileButton_R.onClick.RemoveAllListeners();
		GameInfo.myChoiceCategory = string.Empty;
		GameInfo.userChoiceCategory = string.Empty;
		InitGame();
		Show_WaitingRoom();
	}

	public void InitProfile()
	{
		waitRoomProfile.UserNickname_L.text = UserInfo.userNickname;
		waitRoomProfile.UserLevelPrefab_L.SetLevel(false, true);
		Helper.WaitingRoomCharacterSetting(waitRoomProfile.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);
		// Listeners are cleared before one is added, so calling this again does not stack
		// handlers.
		waitRoomProfile.ProfileButton_L.onClick.RemoveAllListeners();
		waitRoomProfile.ProfileButton_L.onClick.AddListener(delegate
		{
			Helper.ProfileShow(UserInfo.userId);
		});
	}

	/// <summary>
	/// Clears all quiz, score and result state for a new match. Both point totals go to 0, and the
	/// timer maximum is set to 15 s with its value at 0.
	/// </summary>
	public void InitGame()
	{
		masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1f);
		waitRoomProfile.FriendPopup.GetComponent<InviteFriendPopup>().ClosePopup(false);
		Is_GotoWaitingRoom = false;
		GameInfo.quizId = 0L;
		GameInfo.quiz = string.Empty;
		GameInfo.quizCategory = string.Empty;
		GameInfo.exampleList.Clear();
		GameInfo.retryVitamin = 0;
		GameInfo.currentQuizCount = 0;
		PlayerInfo.totalPoint = 0L;
		GameInfo.totalPoint = 0L;
		QuizTimeSlider.maxValue = 15f;
		QuizTimeSlider.value = 0f;
		TakeCounts.InitTakeCount();
		ScoreBoard.InitScoreBoard();
		QuizText.text = string.Empty;
		for (int i = 0; i < ExampleList.Length; i++)
		{
			ExampleList[i].GetComponentInChildren<Text>().text = string.Empty;
		}
		ClockAndTimeBarAnimationOFF();
		AllButtonBlueSprite();
		ResultPopup.SetActive(false);
		SolvingCover.SetActive(false);
		InitResultPanel();
		Profile.UserPoint_L.text = "0";
		Profile.UserPoint_R.text = "0";
	}

	/// <summary>
	/// Sets up the next question: buttons active and blue, game panels shown, timer set, the quiz
	/// text and category shown, and the answers shuffled.
	/// </summary>
	public void ShowQuiz()
	{
		AllButtonBlueSprite();
		AllButtonActive();
		AllButtonTextColorWhite();
		Show_GameRoom();
		SetQuizTimer();
		ClockAndTimeBarAnimationOFF();
		SolvingCover.SetActive(false);
		QuizText.text = GameInfo.quiz;
		QuizCategory.ShowCategory(GameInfo.quizCategory);
		ShuffleAnswerList();
		// The counter goes up before SetTakeCount and the score board read it, so the first quiz
		// is shown as number 1.
		GameInfo.currentQuizCount++;
		SetTakeCount();
		ScoreBoard.OnScoreBoard(GameInfo.currentQuizCount);
		// Resets the opponent's answered flag, which InActiveO and InActiveX read to decide on the
		// solving cover.
		PlayerInfo.Is_AnswerQuiz = false;
	}

	public void StartOneVsOne()
	{
		GameState = GAME_STATE.PLAY;
	}

	public void ShowNotice()
	{
		waitRoomProfile.NoticeObject.SetActive(true);
	}

	public void SelectExample(GameObject obj)
	{
		// Ignores the tap unless a quiz is running with time left.
		if (GameState != GAME_STATE.PLAY || QuizTimeSlider.value <= 0f)
		{
			return;
		}
		// Moving to RESULT first makes a second tap return at the guard above, so only one answer
		// is sent for each quiz.
		GameState = GAME_STATE.RESULT;
		AllButtonInActive();
		string tag = obj.tag;
		// The answer number is the last character of the button's tag; for example, a tag ending
		// in "3" sends answer 3.
		int num = int.Parse(tag.Substring(tag.Length - 1, 1));
		obj.GetComponent<Image>().sprite = YellowButtonSprite;
		obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);
		REQ_OneVsOneAnswer rEQ_OneVsOneAnswer = new REQ_OneVsOneAnswer();
		rEQ_OneVsOneAnswer.answer = num;
		rEQ_OneVsOneAnswer.quizId = GameInfo.quizId;
		masterAgent.GameSocketSend(rEQ_OneVsOneAnswer, delegate(string res)
		{
			GameService.Instance.ProcessRun(res);
		});
	}

	public void O_Animation()
	{
		masterAgent.audioAgent.PlayAudio("Osound", 1f);
		O_Object.SetActive(true);
		// Plays the O mark: it scales up over 0.3 s with an elastic ease, then InActiveO hides it.
		SelreriaChain.rectTransform(O_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic)
			.OnComplete(delegate
			{
				StartCoroutine(InActiveO());
			});
	}

	/// <summary>
	/// After 0.3 s the mark is reset to zero scale so the next O_Animation grows from nothing. The
	/// solving cover is shown while PlayerInfo.Is_AnswerQuiz is still false.
	/// </summary>
	private IEnumerator InActiveO()
	{
		yield return new WaitForSeconds(0.3f);
		SelreriaChain.localScale(O_Object, Vector3.zero);
		O_Object.SetActive(false);
		if (!PlayerInfo.Is_AnswerQuiz)
		{
			SolvingCover.SetActive(true);
		}
	}

	public void X_Animation()
	{
		masterAgent.audioAgent.PlayAudio("Xsound", 1f);
		X_Object.SetActive(true);
		// Same sequence as O_Animation, but for the X mark and its sound.
		SelreriaChain.rectTransform(X_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic)
			.OnComplete(delegate
			{
				StartCoroutine(InActiveX());
			});
	}

	private IEnumerator InActiveX()
	{
		yield return new WaitForSeconds(0.3f);
		SelreriaChain.localScale(X_Object, Vector3.zero);
		X_Object.SetActive(false);
		if (!PlayerInfo.Is_AnswerQuiz)
		{
			SolvingCover.SetActive(true);
		}
	}

	/// <summary>
	/// The user is active again, so the idle timer stops. The start and invite buttons are swapped
	/// for their disabled forms and the searching image is shown before matching is requested.
	/// </summary>
	public void StartButton_WaitingRoom()
	{
		StopMoveToLoginScene();
		Helper.FireBaseEvent("OneVsOneGame_StartButton");
		GameInfo.IS_Waiting = false;
		waitRoomProfile.StartButton_ON.SetActive(false);
		waitRoomProfile.StartButton_OFF.SetActive(true);
		waitRoomProfile.InviteButton_OFF.SetActive(true);
		waitRoomProfile.SearchingImage.SetActive(true);
		StartCoroutine(RequestMatching());
	}

	/// <summary>
	/// After a 1.5 s delay it schedules a 60 s matching timeout and the cancel button at 5 s, then
	/// posts the match request. Pending calls are cancelled first, so repeated requests do not
	/// stack timers.
	/// </summary>
	public IEnumerator RequestMatching()
	{
		yield return new WaitForSeconds(1.5f);
		if (IsInvoking("WaitForMatching"))
		{
			CancelInvoke("WaitForMatching");
		}
		if (IsInvoking("ShowCancelButton"))
		{
			CancelInvoke("ShowCancelButton");
		}
		Invoke("WaitForMatching", 60f);
		Invoke("ShowCancelButton", 5f);
		REQ_RequestMatching req = new REQ_RequestMatching();
		req.gameType = GAME_TYPE.VS;
		masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, delegate(RES_RequestMatching res, int code)
		{
			if (code == 200)
			{
				// Only a 200 reply is handled. "OK" does nothing here because the match itself
				// arrives later. A shortage of vitamins leads to the Lobby whichever popup button
				// is pressed, and the yes button also marks the shop to open.
				switch (res.result)
				{
				case "NOT_ENOUGH_VITAMIN":
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO, delegate
					{
						masterAgent.isGoVitaminShop = true;
						StartCoroutine(Helper.GoToMoveScene("Lobby", true));
					}, delegate
					{
						StartCoroutine(Helper.GoToMoveScene("Lobby", true));
					});
					break;
				case "NOT_FOUND_USER":
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.nicknameCheck"), 2);
					Fail_Matching_WaitingRoom();
					break;
				case "OK":
					break;
				}
			}
		});
	}

	public void ShowCancelButton()
	{
		waitRoomProfile.CancelButton.GetComponent<Button>().interactable = true;
		waitRoomProfile.CancelButton.SetActive(true);
	}

	/// <summary>
	/// Puts the waiting room back to idle after matching ends: the timeout is cancelled, the idle
	/// timer restarts, the game socket is closed and the start and invite buttons are enabled
	/// again.
	/// </summary>
	public void Fail_Matching_WaitingRoom()
	{
		if (IsInvoking("WaitForMatching"))
		{
			CancelInvoke("WaitForMatching");
		}
		StartMoveToLoginScene();
		masterAgent.GameSocketClose();
		GameInfo.IS_Waiting = true;
		GameInfo.IS_CurtainAnimationTime = false;
		waitRoomProfile.StartButton_ON.GetComponent<Button>().interactable = true;
		waitRoomProfile.StartButton_ON.SetActive(true);
		waitRoomProfile.StartButton_OFF.SetActive(false);
		waitRoomProfile.InviteButton_ON.SetActive(true);
		waitRoomProfile.InviteButton_OFF.SetActive(false);
		waitRoomProfile.SearchingImage.SetActive(false);
		waitRoomProfile.CancelButton.SetActive(false);
	}

	public void Success_Matching_WaitingRoom()
	{
		waitRoomProfile.NoUserImage.SetActive(false);
		waitRoomProfile.SearchingImage.SetActive(false);
		waitRoomProfile.VS_Icon.SetActive(true);
	}

	/// <summary>
	/// obj may be null, as when WaitRoomAllButtonON calls it; otherwise the pressed button is
	/// disabled so it cannot be pressed twice while the cancel is sent.
	/// </summary>
	public void Cancel_Matching_WaitingRoom(GameObject obj)
	{
		if (obj != null)
		{
			obj.GetComponent<Button>().interactable = false;
		}
		masterAgent.GameSocketClose();
		REQ_RequestMatching rEQ_RequestMatching = new REQ_RequestMatching();
		rEQ_RequestMatching.gameType = GAME_TYPE.VS;
		rEQ_RequestMatching.requestType = "CANCEL";
		masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", rEQ_RequestMatching, delegate(RES_RequestMatching res, int code)
		{
			// The reset happens only when the server echoes a CANCEL request and answers "OK" or
			// "NOT_FOUND_USER"; any other answer leaves the room as it is.
			if (code == 200 && res.requestType.Equals("CANCEL"))
			{
				string result = res.result;
				if ((result == "OK" || result == "NOT_FOUND_USER") ? true : false)
				{
					GameInfo.roomId = string.Empty;
					GameInfo.gameSocketUrl = string.Empty;
					Fail_Matching_WaitingRoom();
				}
			}
		});
	}

	public void InvitingStartButton()
	{
		waitRoomProfile.StartButton_ON.SetActive(false);
		waitRoomProfile.StartButton_OFF.SetActive(true);
		waitRoomProfile.Question.SetActive(false);
		waitRoomProfile.InvitingAnimation.SetActive(true);
	}

	public void InvitingEndStartButton()
	{
		waitRoomProfile.StartButton_ON.SetActive(true);
		waitRoomProfile.StartButton_OFF.SetActive(false);
		waitRoomProfile.Question.SetActive(true);
		waitRoomProfile.InvitingAnimation.SetActive(false);
	}

	public void Show_GameRoom()
	{
		WaitingRoomPanel.SetActive(false);
		ProfilePanel.SetActive(true);
		QuizPanel.SetActive(true);
	}

	public void Show_WaitingRoom()
	{
		ProfilePanel.SetActive(false);
		QuizPanel.SetActive(false);
		ResultPopup.SetActive(false);
		O_Object.SetActive(false);
		X_Object.SetActive(false);
		GameStartPanel.SetActive(false);
		GameSetPanel.SetActive(false);
		waitRoomProfile.CancelButton.SetActive(false);
		WaitingRoomPanel.SetActive(true);
	}

	public void OutGameRoom()
	{
		// Asks the server to leave the room; what happens next depends on how GameService handles
		// the reply.
		masterAgent.GameSocketSend(new REQ_Out(), delegate(string res)
		{
			GameService.Instance.ProcessRun(res);
		});
	}

	/// <summary>
	/// Blanks every field of the result popup and hides its win, lose, draw, rematch and level-up
	/// parts, so nothing from the last match shows.
	/// </summary>
	public void InitResultPanel()
	{
		ResultPopup.SetActive(false);
		OneVsOneResultPopup component = ResultPopup.GetComponent<OneVsOneResultPopup>();
		component.UserResultBG_L.sprite = component.Yellow_BG;
		component.UserResultBG_R.sprite = component.Yellow_BG;
		component.WinStarPaticle_L.SetActive(false);
		component.WinStarPaticle_R.SetActive(false);
		component.Skeleton_Graphic_L.skeletonDataAsset = null;
		component.Skeleton_Graphic_L.enabled = false;
		component.Skeleton_Graphic_R.skeletonDataAsset = null;
		component.Skeleton_Graphic_R.enabled = false;
		component.UserNickname_L.text = string.Empty;
		component.UserNickname_R.text = string.Empty;
		component.Score_L.text = string.Empty;
		component.Score_R.text = string.Empty;
		component.Point_L.text = string.Empty;
		component.Point_R.text = string.Empty;
		component.Score_L.text = string.Empty;
		component.Score_R.text = string.Empty;
		component.TotalExp.text = string.Empty;
		component.TotalGold.text = string.Empty;
		component.ExpWin.text = string.Empty;
		component.ExpCharacter.text = string.Empty;
		component.GoldWin.text = string.Empty;
		component.GoldCharacter.text = string.Empty;
		component.LevelSlider.minValue = 0f;
		component.LevelSlider.maxValue = 0f;
		component.SliderLevelText.text = string.Empty;
		component.RetryVitamin.text = string.Empty;
		component.Time_L.text = string.Empty;
		component.Time_R.text = string.Empty;
		component.WinEffect_L.SetActive(false);
		component.WinEffect_R.SetActive(false);
		component.WinStarPaticle_L.SetActive(false);
		component.WinStarPaticle_R.SetActive(false);
		component.WinPanel_L.SetActive(false);
		component.WinPanel_R.SetActive(false);
		component.LosePanel_L.SetActive(false);
		component.LosePanel_R.SetActive(false);
		component.DrawPanel.SetActive(false);
		component.Pop_RES_ButtonPanel.SetActive(false);
		component.Rematch_Popup.SetActive(false);
		component.LevelUpPopup.SetActive(false);
		component.Combo_R.SetActive(false);
		component.Combo_L.SetActive(false);
	}

	public void Request_Rematch()
	{
		StopMoveToLoginScene();
		ResultPopup.GetComponent<OneVsOneResultPopup>().AgainButton.interactable = false;
		// A userId of 0 means no opponent is left to rematch: the game is stopped, the Again
		// button is enabled again and a notice is shown.
		if (PlayerInfo.userId == 0)
		{
			VsGameStop();
			ResultPopup.GetComponent<OneVsOneResultPopup>().AgainButton.interactable = true;
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("retry.notFoundUser"), 2);
			return;
		}
		OneVsOneResultPopup component = ResultPopup.GetComponent<OneVsOneResultPopup>();
		component.Pop_BG.sprite = component.REQ_Rematch_BG;
		component.Pop_Text.text = string.Format(ScriptLocalization.Get("rematch.request"), PlayerInfo.userNickname);
		component.Pop_RES_ButtonPanel.SetActive(false);
		component.Rematch_Popup.SetActive(true);
		// The request layout places the countdown number at y = -40; Response_Rematch uses y = 9
		// for the layout with buttons.
		SelreriaChain.rectTransform(component.Pop_Number_Image).localPosition = new Vector3(0f, -40f, 0f);
		// Starts a countdown with one tick per second. Any earlier repeat is cancelled first so
		// that only one runs.
		RetryCount = 5;
		CancelInvoke("NumberAnimation");
		InvokeRepeating("NumberAnimation", 0f, 1f);
		REQ_Again rEQ_Again = new REQ_Again();
		rEQ_Again.retryType = RETRY_TYPE.REQ;
		rEQ_Again.gameType = Helper.GetGameType();
		masterAgent.GameSocketSend(rEQ_Again, delegate(string res)
		{
			GameService.Instance.ProcessRun(res);
		});
	}

	public void RematchPop_Again()
	{
		// Accepting stops the countdown before the OK reply is sent, so the popup cannot time out
		// meanwhile.
		CancelInvoke("NumberAnimation");
		StopMoveToLoginScene();
		REQ_Again rEQ_Again = new REQ_Again();
		rEQ_Again.retryType = RETRY_TYPE.OK;
		rEQ_Again.gameType = Helper.GetGameType();
		masterAgent.GameSocketSend(rEQ_Again, delegate(string res)
		{
			GameService.Instance.ProcessRun(res);
		});
	}

	public void RematchPop_Close()
	{
		CancelInvoke("NumberAnimation");
		ResultPopup.GetComponent<OneVsOneResultPopup>().Rematch_Popup.SetActive(false);
	}

	/// <summary>
	/// Called once a second. Ticks at 0 to 5 s show NumberSpriteList[5] down to [0], so six sprites
	/// are needed. On the next tick, with RetryCount at -1, the popup closes and the idle timer
	/// restarts.
	/// </summary>
	public void NumberAnimation()
	{
		if (RetryCount < 0)
		{
			RetryCount = 5;
			CancelInvoke("NumberAnimation");
			ResultPopup.GetComponent<OneVsOneResultPopup>().Rematch_Popup.SetActive(false);
			StartMoveToLoginScene();
		}
		else
		{
			ResultPopup.GetComponent<OneVsOneResultPopup>().Pop_Number_Image.sprite = NumberSpriteList[RetryCount];
			RetryCount--;
		}
	}

	public void Cancel_Rematch()
	{
		StartMoveToLoginScene();
		REQ_Again rEQ_Again = new REQ_Again();
		rEQ_Again.retryType = RETRY_TYPE.CANCEL;
		rEQ_Again.gameType = Helper.GetGameType();
		masterAgent.GameSocketSend(rEQ_Again, delegate(string res)
		{
			GameService.Instance.ProcessRun(res);
		});
		CancelInvoke("NumberAnimation");
		ResultPopup.GetComponent<OneVsOneResultPopup>().Rematch_Popup.SetActive(false);
	}

	public void Response_Rematch()
	{
		// Stops the idle timer by name, the same as StopMoveToLoginScene.
		StopCoroutine("MoveToLoginScene");
		OneVsOneResultPopup component = ResultPopup.GetComponent<OneVsOneResultPopup>();
		component.Pop_BG.sprite = component.RES_Rematch_BG;
		component.Pop_Text.text = string.Format(ScriptLocalization.Get("rematch.response"), PlayerInfo.userNickname);
		// Shows the vitamin cost of a rematch as a negative amount, for example "-2".
		component.Pop_RetryVitamin.text = "-" + GameInfo.retryVitamin;
		component.Pop_RES_ButtonPanel.SetActive(true);
		component.Rematch_Popup.SetActive(true);
		SelreriaChain.rectTransform(component.Pop_Number_Image).localPosition = new Vector3(0f, 9f, 0f);
		RetryCount = 5;
		CancelInvoke("NumberAnimation");
		InvokeRepeating("NumberAnimation", 0f, 1f);
	}

	/// <summary>
	/// Asks the server whether the user has enough vitamins for another VS game. The EXIT button
	/// stays disabled until the reply chooses a path.
	/// </summary>
	public void GotoWaitingRoom()
	{
		StopMoveToLoginScene();
		OneVsOneResultPopup resultPopup = ResultPopup.GetComponent<OneVsOneResultPopup>();
		resultPopup.EXITButton.interactable = false;
		Is_StopCurtainAnimation = false;
		GameInfo.IS_CurtainAnimationTime = false;
		string method = $"gameVitaminCheck/{UserInfo.userId}/{GAME_TYPE.VS}";
		masterAgent.HttpGetSend<RES_GameVitaminCheck>(method, delegate(RES_GameVitaminCheck res, int code)
		{
			if (code == 200)
			{
				// Not enough vitamins: both popup choices leave the room. With an open socket a
				// REQ_Out is sent; without one, local state is cleared and the Lobby is loaded.
				if (res.result == "NOT_ENOUGH_VITAMIN")
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO, delegate
					{
						masterAgent.isGoVitaminShop = true;
						if (masterAgent.IS_GameSocket())
						{
							masterAgent.GameSocketSend(new REQ_Out(), delegate(string res2)
							{
								GameService.Instance.ProcessRun(res2);
							});
						}
						else
						{
							PlayerInfo.Clear();
							VsGameStop();
							masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
						}
					}, delegate
					{
						if (masterAgent.IS_GameSocket())
						{
							masterAgent.GameSocketSend(new REQ_Out(), delegate(string res2)
							{
								GameService.Instance.ProcessRun(res2);
							});
						}
						else
						{
							PlayerInfo.Clear();
							VsGameStop();
							masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
						}
					});
				}
				else
				{
					// Results other than "OK" or "NOT_ENOUGH_VITAMIN" return here, and EXIT stays
					// disabled.
					if (res.result != "OK")
					{
						return;
					}
					masterAgent.VitaminCheck();
					if (masterAgent.IS_GameSocket())
					{
						masterAgent.GameSocketSend(new REQ_Out(), delegate(string res2)
						{
							// The flag is set before the reply is processed, so the handler run by
							// ProcessRun sees that the user is going to the waiting room.
							Is_GotoWaitingRoom = true;
							resultPopup.EXITButton.interactable = true;
							GameService.Instance.ProcessRun(res2);
						});
					}
					else
					{
						// With no socket the reset is done here, and the waiting room is rebuilt
						// directly.
						GameInfo.IS_Waiting = true;
						resultPopup.EXITButton.interactable = true;
						VsGameStop();
						InitWaitingRoom();
					}
				}
			}
		});
	}

	/// <summary>
	/// Runs by Invoke 60 s after a match request unless it was cancelled. It shows a timeout notice
	/// and sends the same CANCEL request as Cancel_Matching_WaitingRoom, without clearing the room
	/// address.
	/// </summary>
	public void WaitForMatching()
	{
		PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOutMatching"), 2);
		REQ_RequestMatching rEQ_RequestMatching = new REQ_RequestMatching();
		rEQ_RequestMatching.gameType = GAME_TYPE.VS;
		rEQ_RequestMatching.requestType = "CANCEL";
		masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", rEQ_RequestMatching, delegate(RES_RequestMatching res, int code)
		{
			if (code == 200 && res.requestType.Equals("CANCEL"))
			{
				string result = res.result;
				if ((result == "OK" || result == "NOT_FOUND_USER") ? true : false)
				{
					Fail_Matching_WaitingRoom();
				}
			}
		});
	}

	public void ShowCurtainAnimationStart()
	{
		GameInfo.IS_Playing = true;
		// Started by name so that OnApplicationPause can stop it with
		// StopCoroutine("ShowCurtainAnimation").
		StartCoroutine("ShowCurtainAnimation");
	}

	public IEnumerator ShowCurtainAnimation()
	{
		// The 8.5 s wait covers category selection. If a stop was asked for during it, the flag is
		// cleared and the start animation is not run.
		yield return new WaitForSeconds(8.5f);
		if (Is_StopCurtainAnimation)
		{
			Is_StopCurtainAnimation = false;
			StopCoroutine(Cutaincoroutine);
		}
		else
		{
			waitRoomProfile.WaitRoomCategory.StopCategoryAnimation();
			Debug.Log(" ========= > GameInfo.myChoiceCategory < ========== : " + GameInfo.myChoiceCategory);
			Debug.Log(" ========= > GameInfo.userChoiceCategory < ==========  : " + GameInfo.userChoiceCategory);
			// A user who picked nothing gets "RANDOM", and a missing opponent pick is filled with
			// a random category before the game start animation.
			if (string.IsNullOrEmpty(GameInfo.myChoiceCategory))
			{
				waitRoomProfile.WaitRoomCategory.SetMyCategory("RANDOM");
			}
			if (string.IsNullOrEmpty(GameInfo.userChoiceCategory))
			{
				waitRoomProfile.WaitRoomCategory.SetUserRandomCategory();
			}
			yield return new WaitForSeconds(1.5f);
			Cutaincoroutine = StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());
			GameInfo.IS_Ready = false;
		}
	}

	/// <summary>
	/// Hides the start and count panels, stops both tracked coroutines and clears their handles;
	/// each step is guarded against null.
	/// </summary>
	public void StopCurtainAnimation()
	{
		if (GameStartPanel != null)
		{
			GameStartPanel.SetActive(false);
		}
		if (CountPopup != null)
		{
			CountPopup.SetActive(false);
		}
		if (Cutaincoroutine != null)
		{
			StopCoroutine(Cutaincoroutine);
		}
		if (ShowAnimation != null)
		{
			StopCoroutine(ShowAnimation);
		}
		Cutaincoroutine = null;
		ShowAnimation = null;
		GameInfo.IS_CurtainAnimationTime = false;
	}

	/// <summary>
	/// Puts the room back to waiting. bolAllClear decides whether IS_Ready is set back to true.
	/// Buttons come back on in the IDLE, CATEGORY, ANIMATIONSTART and END states and go off in any
	/// other state.
	/// </summary>
	public void VsGameStop(bool bolAllClear = true)
	{
		GameInfo.IS_CategoryTime = false;
		GameInfo.IS_Playing = false;
		GameInfo.IS_Waiting = true;
		GameInfo.IS_CurtainAnimationTime = false;
		if (bolAllClear)
		{
			GameInfo.IS_Ready = true;
		}
		StopCurtainAnimation();
		Debug.Log("GameInfo.GameState : " + GameInfo.GameState);
		if (GameInfo.GameState == GAME_STATE.IDLE || GameInfo.GameState == GAME_STATE.CATEGORY || GameInfo.GameState == GAME_STATE.ANIMATIONSTART || GameInfo.GameState == GAME_STATE.END)
		{
			waitRoomProfile.SearchingImage.SetActive(false);
			waitRoomProfile.AllButtonON();
		}
		else
		{
			waitRoomProfile.AllButtonOFF();
		}
		// Stops every coroutine on this component, including the idle timer and the curtain
		// sequence. Calls scheduled by Invoke, such as WaitForMatching or NumberAnimation, are not
		// coroutines and keep running.
		StopAllCoroutines();
	}

	public void InviteRequest(RES_InviteSend res)
	{
		// The popup is created from a prefab under the object named "UI" and renamed to a fixed
		// name before it is set up.
		GameObject gameObject = Helper.PrefabLoad("Prefabs/Popup/Invite_Popup", GameObject.Find("UI"), false);
		gameObject.name = "Invite_Popup";
		gameObject.GetComponent<InvitePopup>().InitInvitePopup(res);
	}

	public void RunAwayPopup(RES_RunAwayPopup res)
	{
		GameObject gameObject = Helper.PrefabLoad("Prefabs/Popup/RunAwayMessagePopup", GameObject.Find("UI"), false);
		gameObject.name = "RunAwayTurnPopup";
		gameObject.GetComponent<RunAwayTurnPopup>().RunAwayTurn_Popup(res);
	}

	public void ShowAnimationStart()
	{
		GameStateChage(GAME_STATE.ANIMATIONSTART);
		// The handle is kept so StopCurtainAnimation can stop this sequence.
		ShowAnimation = StartCoroutine(ShowAnimationAndCategory());
	}

	/// <summary>
	/// Shows the VS icon, then after 1 s opens the count popup and category selection.
	/// </summary>
	public IEnumerator ShowAnimationAndCategory()
	{
		waitRoomProfile.VS_Icon.SetActive(true);
		yield return new WaitForSeconds(1f);
		CountPopup.SetActive(true);
		waitRoomProfile.WaitRoomCategory.OpenCategory();
	}

	public void WaitRoomAllButtonON()
	{
		// Runs when a user who came by invite is not matched; it cancels matching without a
		// pressed button and turns the waiting room buttons back on.
		Debug.Log("초대로 들어왔는데 매칭 실패");
		Cancel_Matching_WaitingRoom(null);
		waitRoomProfile.AllButtonON();
	}

	/// <summary>
	/// Records the phase in GameInfo. END and IDLE turn the waiting room buttons on and PLAY turns
	/// them off; other states leave them as they are.
	/// </summary>
	public void GameStateChage(GAME_STATE state)
	{
		GameInfo.GameState = state;
		if (state == GAME_STATE.END || state == GAME_STATE.IDLE)
		{
			waitRoomProfile.AllButtonON();
		}
		else if (state == GAME_STATE.PLAY)
		{
			waitRoomProfile.AllButtonOFF();
		}
	}

	public void LobbyButtonWithPopup()
	{
		// The idle timer stops while the user decides; closing the confirm popup restarts it.
		StopMoveToLoginScene();
		if (GameInfo.IS_Playing || GameInfo.IS_CategoryTime)
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), true, POPUP_TYPE.OK_CLOSE, delegate
			{
				// The out button is disabled before leaving, so repeated taps do not send more
				// requests; OutButtonActive turns it back on.
				Out_Button.interactable = false;
				GoLobby();
			}, delegate
			{
				StartMoveToLoginScene();
			});
		}
		else
		{
			Out_Button.interactable = false;
			GoLobby();
		}
	}

	private void GoLobby()
	{
		// Inside a room, leaving goes over the socket and the game is stopped after the reply is
		// processed.
		if (masterAgent.IS_GameSocket())
		{
			MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1f);
			masterAgent.GameSocketSend(new REQ_Out(), delegate(string res)
			{
				GameService.Instance.ProcessRun(res);
				VsGameStop();
			});
		}
		else
		{
			// Without a socket, leaving cancels matching over HTTP, including any friends still
			// being invited, and loads the Lobby only when the server confirms the cancel.
			REQ_RequestMatching rEQ_RequestMatching = new REQ_RequestMatching();
			rEQ_RequestMatching.gameType = GAME_TYPE.VS;
			rEQ_RequestMatching.requestType = "CANCEL";
			if (GameInfo.InvitingFriendIdList.Count > 0)
			{
				rEQ_RequestMatching.inviteUserId = GameInfo.InvitingFriendIdList;
			}
			masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", rEQ_RequestMatching, delegate(RES_RequestMatching res, int code)
			{
				if (code == 200 && res.requestType.Equals("CANCEL"))
				{
					string result = res.result;
					if ((result == "OK" || result == "NOT_FOUND_USER") ? true : false)
					{
						GameInfo.roomId = string.Empty;
						GameInfo.gameSocketUrl = string.Empty;
						GameInfo.IS_Playing = false;
						MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1f);
						masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
					}
				}
			});
		}
	}

	public void OutButtonActive()
	{
		Out_Button.interactable = true;
	}

	/// <summary>
	/// Stops and restarts the timer, so only one copy runs and each call starts the wait again from
	/// the beginning.
	/// </summary>
	public void StartMoveToLoginScene()
	{
		Debug.Log("====================> 코루틴 시작 <=====================");
		StopCoroutine("MoveToLoginScene");
		StartCoroutine("MoveToLoginScene");
	}

	public void StopMoveToLoginScene()
	{
		Debug.Log("====================> 코루틴 정지 <=====================");
		StopCoroutine("MoveToLoginScene");
	}

	public IEnumerator MoveToLoginScene()
	{
		// After Helper.QUIZ_WAIT_TIME seconds with no stop, a VS game shows a popup whose OK
		// button closes the socket, clears the room and loads the Login scene.
		yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);
		Debug.Log("====================> 코루틴 실행 <=====================");
		if (Helper.GetGameType() == GAME_TYPE.VS)
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, delegate
			{
				masterAgent.GameSocketClose();
				VsGameStop();
				GameInfo.roomId = string.Empty;
				GameInfo.gameSocketUrl = string.Empty;
				GameInfo.IS_Playing = false;
				StartCoroutine(Helper.GoToMoveScene("Login", true));
			});
		}
	}

	public void OnApplicationPause(bool paused)
	{
		// When the app is paused, the curtain sequence is stopped and the room is marked not
		// ready.
		if (paused)
		{
			StopCoroutine("ShowCurtainAnimation");
			GameInfo.IS_CurtainAnimationTime = false;
			GameInfo.IS_Ready = false;
		}
	}
}
