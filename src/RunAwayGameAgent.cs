/*
 * Drives one client's side of a two-player race over board steps 0 to 30. Start builds the board
 * from the room-entry response held by MasterAgent: it places reward icons and both avatars and
 * decides whose turn it is. On the player's turn, tapping the next step calls SelectStep, which
 * fetches a quiz that ShowQuiz opens while FixedUpdate counts its timer down; SelectAnswer, or
 * QuizDrop on timeout, reports the answer. A right answer shows the O mark and any step reward
 * before moving the character. A wrong answer or a timeout sets GameState to RUNNOTTURN, which
 * FixedUpdate turns into the opponent-turn view. GameState is the shared switch these methods read
 * and set; a step above 29 leads to ShowResult, a restartable coroutine sends the player to the
 * login scene after Helper.QUIZ_WAIT_TIME, and GoLobby leaves the room or cancels matchmaking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using I2.Loc;
using DG.Tweening;

public class RunAwayGameAgent : GameAgent
{
	/// <summary>
	/// Cached singleton, filled lazily by Instance.
	/// </summary>
	private static RunAwayGameAgent instance = null;
	/// <summary>
	/// Returns the cached agent, else the first one found in the scene, else a new GameObject with
	/// a fresh agent attached, so callers never get null.
	/// </summary>
	public static RunAwayGameAgent Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(RunAwayGameAgent)) as RunAwayGameAgent;
			}
			if (instance == null)
			{
				GameObject singletonObject = new GameObject("RunAwayGameAgent");
				instance = singletonObject.AddComponent(typeof(RunAwayGameAgent)) as RunAwayGameAgent;
			}
			return instance;
		}
	}

	/// <summary>
	/// Set in Awake so Start and all handlers can use it; Awake runs before Start.
	/// </summary>
	private MasterAgent masterAgent;

	public Camera mainCamera;

	/// <summary>
	/// Shared turn state: RUNMYTURN accepts step taps, PLAY runs the quiz timer, RUNNOTTURN shows
	/// the opponent view, RESULT ends the game.
	/// </summary>
	public GAME_STATE GameState;

	public RunAwayRoomManager RunAwayRoom_Manager;
	
	public Button[] StepButtons;

	public GameObject QuizPanel;
	public GameObject UserProfile_Left;
	public GameObject UserProfile_Right;
	public GameObject O_Object;
	public GameObject X_Object;

	public RunAwayProfile Profile;

	public GameObject GameStartPanel;
	public GameObject GameSetPanel;
	public Sprite[] NumberSpriteList;

	/// <summary>
	/// Only reset to false in InitGame in this class.
	/// </summary>
	public bool Is_GotoWaitingRoom;

	public Button Out_Button;

	/// <summary>
	/// Copied from a correct-answer response.
	/// </summary>
	private bool isFinish;
    /// <summary>
    /// Set once ShowResult has filled the result popup; ShowResultPopup waits on it.
    /// </summary>
    private bool isResultLoad;
    /// <summary>
    /// One-shot flag: FixedUpdate runs the switch to the opponent view once per set, then clears
    /// it.
    /// </summary>
    private bool isNotTurnShow;

	/// <summary>
	/// Steps the server granted for a correct answer, handed to CharacterMove after any reward
	/// display.
	/// </summary>
	private int moveStep;

	void Awake()
	{
		masterAgent = MasterAgent.Instance;
	}

	// Use this for initialization
	void Start()
	{
		// 입장하는 방 사운드
		masterAgent.audioAgent.PlayAudio("enterRoom", 1f);

		// 방 정보 생성
		if (masterAgent.RunAway_Room == null)
		{
			// Creates room data only when none exists, so a room kept by MasterAgent is reused.
			masterAgent.RunAway_Room = new RunAwayRoom();
		}

		RunAwayRoom_Manager.OutHandObject.SetActive(false);

		RunAwayRoom_Manager.roomIn = masterAgent.RunAwayRoomIn_res;
		masterAgent.RunAway_Room.roomId = masterAgent.RunAwayRoomIn_res.roomId;

		GameInfo.roomId = masterAgent.RunAway_Room.roomId;
		GameInfo.playTime = masterAgent.RunAwayRoomIn_res.playTime;

		// 내 데이터 스텝 입력
		for (int i = 0; i < masterAgent.RunAwayRoomIn_res.userList.Count; i++)
		{
			// Own entry. The step is clamped to 0..30 because it indexes StepTransforms, e.g. 34
			// becomes 30 and -2 becomes 0.
			if (masterAgent.RunAwayRoomIn_res.userList[i].userId.Equals(UserInfo.userId))
			{
				if (masterAgent.RunAwayRoomIn_res.userList[i].step > 30)
				{
					masterAgent.RunAwayRoomIn_res.userList[i].step = 30;
				}
				else if (masterAgent.RunAwayRoomIn_res.userList[i].step < 0)
				{
					masterAgent.RunAwayRoomIn_res.userList[i].step = 0;
				}

				RunAwayRoom_Manager.roomIn.isMyTurn = masterAgent.RunAwayRoomIn_res.userList[i].isTurn;
				RunAwayRoom_Manager.roomIn.userStep = masterAgent.RunAwayRoomIn_res.userList[i].step;
				break;
			}
		}

		// 상대 데이터 스텝 입력
		for (int i = 0; i < masterAgent.RunAwayRoomIn_res.userList.Count; i++)
		{
			// The first entry with another id is taken as the opponent; break stops at it, so
			// further entries are ignored.
			if (masterAgent.RunAwayRoomIn_res.userList[i].userId != UserInfo.userId)
			{
				if (masterAgent.RunAwayRoomIn_res.userList[i].step > 30)
				{
					masterAgent.RunAwayRoomIn_res.userList[i].step = 30;
				}
				else if (masterAgent.RunAwayRoomIn_res.userList[i].step < 0)
				{
					masterAgent.RunAwayRoomIn_res.userList[i].step = 0;
				}

				RunAwayRoom_Manager.roomIn.targetId = masterAgent.RunAwayRoomIn_res.userList[i].userId;
				RunAwayRoom_Manager.roomIn.targetNickname = masterAgent.RunAwayRoomIn_res.userList[i].nickname;
				RunAwayRoom_Manager.roomIn.characterName = masterAgent.RunAwayRoomIn_res.userList[i].characterName;
				RunAwayRoom_Manager.roomIn.targetStep = masterAgent.RunAwayRoomIn_res.userList[i].step;
				break;
			}
		}

		masterAgent.RunAway_StepList = masterAgent.RunAwayRoomIn_res.stepList;

		// 스텝별 보상 생성
		if (masterAgent.RunAway_StepList != null)
		{
			BonusPrefab tempBonusPrefab = null;
			for (int i = 0; i < masterAgent.RunAway_StepList.Count; i++)
			{
				bool IsLeft = false;
				// Steps 1, 4, 5, 9, 12, 13, 16, 17, 21, 24, 25 and 28 to 30 take the right-hand
				// prefab and all others the left-hand one, e.g. a Move reward on step 4 uses MoveR
				// and one on step 3 uses MoveL.
				if (masterAgent.RunAway_StepList[i].step == 1 || masterAgent.RunAway_StepList[i].step == 4 || masterAgent.RunAway_StepList[i].step == 5 || masterAgent.RunAway_StepList[i].step == 9 || masterAgent.RunAway_StepList[i].step == 12 || masterAgent.RunAway_StepList[i].step == 13 || masterAgent.RunAway_StepList[i].step == 16 || masterAgent.RunAway_StepList[i].step == 17 || masterAgent.RunAway_StepList[i].step == 21 || masterAgent.RunAway_StepList[i].step == 24 || masterAgent.RunAway_StepList[i].step == 25 || masterAgent.RunAway_StepList[i].step > 27)
				{
					IsLeft = false;
				}
				else
				{
					IsLeft = true;
				}

				switch (masterAgent.RunAway_StepList[i].rewardType)
				{
				case "Move":
					tempBonusPrefab = Instantiate(IsLeft ? RunAwayRoom_Manager.MoveL : RunAwayRoom_Manager.MoveR);
					break;
				case "Gem":
					tempBonusPrefab = Instantiate(IsLeft ? RunAwayRoom_Manager.GemL : RunAwayRoom_Manager.GemR);
					break;
				case "Gold":
					tempBonusPrefab = Instantiate(IsLeft ? RunAwayRoom_Manager.GoldL : RunAwayRoom_Manager.GoldR);
					break;
				case "Vitamin":
					tempBonusPrefab = Instantiate(IsLeft ? RunAwayRoom_Manager.VitaminL : RunAwayRoom_Manager.VitaminR);
					break;
				// Any other reward type gets no icon; continue also skips the parenting below, so
				// an earlier prefab is never re-parented.
				default:
					continue;
				}
				tempBonusPrefab.gameObject.SetParent(RunAwayRoom_Manager.StepTransforms[masterAgent.RunAway_StepList[i].step]);
				tempBonusPrefab.ValueText.text = "+" + Helper.FormatComma(masterAgent.RunAway_StepList[i].rewardValue);
			}
		}

		RunAwayRoom_Manager.MyAvatarRect = (GameObject)Instantiate(RunAwayRoom_Manager.UserAvatar);
		RunAwayRoom_Manager.MyAvatarRect.gameObject.SetParent(RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep]);
		RunAwayRoom_Manager.UserCharacterRect = RunAwayRoom_Manager.MyAvatarRect.rectTransform();
		RunAwayRoom_Manager.MySmog = RunAwayRoom_Manager.MyAvatarRect.transform.FindChild("Smog").gameObject;

		// Lights steps 1 through userStep, stopping at 29, e.g. userStep 3 lights 1, 2 and 3; at
		// step 0 nothing is lit.
		for (int i = 1; i < (RunAwayRoom_Manager.roomIn.userStep + 1); i++)
		{
			if (i < 30)
			{
				RunAwayRoom_Manager.StepTransforms[i].GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOnImage;
			}
		}

		// The avatar image is loaded only when the player has a character name; otherwise the
		// prefab's default stays.
		if (UserInfo.userCharacter != null && string.IsNullOrEmpty(UserInfo.userCharacter.characterName) == false)
		{
			Helper.CharacterLoad(RunAwayRoom_Manager.UserCharacterRect.transform.FindChild("Avatar_Image").gameObject.GetComponent<Image>(), UserInfo.userCharacter.characterName);
			Helper.RunAwayCharacterInit(RunAwayRoom_Manager.UserCharacterRect.transform.FindChild("Avatar_Image").gameObject.rectTransform(), UserInfo.userCharacter.characterName);
		}

		GameObject TargetAvatarRect = (GameObject)Instantiate(RunAwayRoom_Manager.TargetAvatar);
		TargetAvatarRect.gameObject.SetParent(RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.targetStep]);
        // Unlike UserCharacterRect, which is the avatar root, this holds the Avatar_Image child,
        // so later code uses it directly without FindChild.
        RunAwayRoom_Manager.TargetCharacterRect = TargetAvatarRect.transform.FindChild("Avatar_Image").gameObject.rectTransform();
		RunAwayRoom_Manager.TargetSmog = TargetAvatarRect.transform.FindChild("Smog").gameObject;

		if (string.IsNullOrEmpty(RunAwayRoom_Manager.roomIn.characterName) == false)
		{
			Helper.CharacterLoad(RunAwayRoom_Manager.TargetCharacterRect.gameObject.GetComponent<Image>(), RunAwayRoom_Manager.roomIn.characterName);
			Helper.RunAwayCharacterInit(RunAwayRoom_Manager.TargetCharacterRect, RunAwayRoom_Manager.roomIn.characterName);
		}

		RunAwayRoom_Manager.OutObject.SetActive(true);
		RunAwayRoom_Manager.OptionObject.SetActive(false);

		if (RunAwayRoom_Manager.roomIn.isMyTurn)
		{
			RunAwayRoom_Manager.GameInfoText.text = "My turn is in progress.";
			// Sorting order 4 puts the active player's avatar in front; the inactive one is set
			// back to 2 when the turn passes.
			RunAwayRoom_Manager.UserCharacterRect.transform.FindChild("Avatar_Image").gameObject.GetComponent<Canvas>().sortingOrder = 4;
			// At step 30 no next step exists, so nothing is armed.
			if (RunAwayRoom_Manager.roomIn.userStep < 30)
			{
				RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].parent.GetComponent<Button>().enabled = true;
				// Step 30 keeps its own sprite and only gets its button enabled.
				if (RunAwayRoom_Manager.roomIn.userStep < 29)
				{
					RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOnMeImage;
				}
				// The hand pointer faces left for these current steps and right for the rest;
				// CharacterMoveEnd repeats the same list.
				if (RunAwayRoom_Manager.roomIn.userStep == 1 || RunAwayRoom_Manager.roomIn.userStep == 2
				|| RunAwayRoom_Manager.roomIn.userStep == 5 || RunAwayRoom_Manager.roomIn.userStep == 6
				|| RunAwayRoom_Manager.roomIn.userStep == 7 || RunAwayRoom_Manager.roomIn.userStep == 10
				|| RunAwayRoom_Manager.roomIn.userStep == 12 || RunAwayRoom_Manager.roomIn.userStep == 13
				|| RunAwayRoom_Manager.roomIn.userStep == 17 || RunAwayRoom_Manager.roomIn.userStep == 18
				|| RunAwayRoom_Manager.roomIn.userStep == 19 || RunAwayRoom_Manager.roomIn.userStep == 22
				|| RunAwayRoom_Manager.roomIn.userStep == 25 || RunAwayRoom_Manager.roomIn.userStep == 26)
				{
					RunAwayRoom_Manager.HandObject = Instantiate(RunAwayRoom_Manager.RunAway_Hand_L);
				}
				else
				{
					RunAwayRoom_Manager.HandObject = Instantiate(RunAwayRoom_Manager.RunAway_Hand_R);
				}
				RunAwayRoom_Manager.HandObject.gameObject.SetParent(RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1]);
			}
		}
		else
		{
			RunAwayRoom_Manager.GameInfoText.text = "The opponent's turn is in progress.";
			RunAwayRoom_Manager.TargetCharacterRect.gameObject.GetComponent<Canvas>().sortingOrder = 4;
			Destroy(RunAwayRoom_Manager.HandObject);
		}

		// Two avatars on one step are pushed apart at once (duration 0): by 31.5 on the board, or
		// by 56.5 on start step 0.
		if (RunAwayRoom_Manager.roomIn.userStep == RunAwayRoom_Manager.roomIn.targetStep)
		{
			if (RunAwayRoom_Manager.roomIn.userStep > 0)
			{
				RunAwayRoom_Manager.MyAvatarRect.rectTransform().DOAnchorPosX(-31.5f, 0f);
				TargetAvatarRect.rectTransform().DOAnchorPosX(31.5f, 0f);
			}
			else
			{
				RunAwayRoom_Manager.MyAvatarRect.rectTransform().DOAnchorPosX(-56.5f, 0f);
				TargetAvatarRect.rectTransform().DOAnchorPosX(56.5f, 0f);
			}
		}

		// Scroll position follows the player's step, clamped to 0..1 (0 is the bottom). With 31
		// entries, step 15 gives 10/21 ≈ 0.48, step 3 goes negative and becomes 0, and step 30
		// gives 25/21 and becomes 1.
		float moveToSpot = 1f / (RunAwayRoom_Manager.StepTransforms.Length - 10) * (RunAwayRoom_Manager.roomIn.userStep - 5);
		if (moveToSpot < 0)
			moveToSpot = 0;
		else if (moveToSpot > 1)
			moveToSpot = 1;
		RunAwayRoom_Manager.scroll.verticalNormalizedPosition = moveToSpot;

		// InitGame resets GameInfo and the panels before PlayRunAway, which may go straight to
		// ShowResult when a step is already above 29.
		InitGame();
		PlayRunAway();
		masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1f);
		RunAwayRoom_Manager.Fan_Effect.Init();
	}

	/// <summary>
	/// Runs the quiz countdown in PLAY and the one-shot switch to the opponent view in RUNNOTTURN.
	/// </summary>
	void FixedUpdate()
	{
		if (GameState == GAME_STATE.PLAY)
		{
			// At 4 seconds left the clock warning starts; the flag keeps it from restarting on
			// every tick.
			if (QuizTimeSlider.value <= 4.0f && !IsTimeOutAnimationPlay)
			{
				ClockAndTimeBarAnimationON();
			}
			// On timeout the buttons lock and state moves to RUNNOTTURN before QuizDrop, so this
			// branch cannot fire twice while the request is in flight.
			if (QuizTimeSlider.value <= 0.0f)
			{
				AllButtonInActive();
				ClockAndTimeBarAnimationOFF();
				isNotTurnShow = true;
				GameState = GAME_STATE.RUNNOTTURN;
				QuizDrop();
			}
			else
			{
				// Inside FixedUpdate Time.deltaTime is the fixed timestep, so the slider loses
				// real seconds, e.g. 0.02 per call at a 0.02 s step.
				QuizTimeSlider.value -= Time.deltaTime;
			}

		}
		else if (GameState == GAME_STATE.RUNNOTTURN)
		{
			// Waits until the not-turn popup is closed, then switches once: swaps avatar sorting,
			// disarms the next step, removes the hand and calls QuizX.
			if (isNotTurnShow && !RunAwayRoom_Manager.NotTurnObject.gameObject.activeSelf)
			{
				isNotTurnShow = false;

				RunAwayRoom_Manager.GameInfoText.text = "The opponent's turn is in progress.";
				RunAwayRoom_Manager.UserCharacterRect.transform.FindChild("Avatar_Image").gameObject.GetComponent<Canvas>().sortingOrder = 2;
				RunAwayRoom_Manager.TargetCharacterRect.gameObject.GetComponent<Canvas>().sortingOrder = 4;
				RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].parent.GetComponent<Button>().enabled = false;
				RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOffImage;
				Destroy(RunAwayRoom_Manager.HandObject);
				QuizX();
			}
		}
	}

	/// <summary>
	/// Resets the game and then hides all game panels.
	/// </summary>
	public void InitWaitingRoom()
	{
		InitGame();
		Show_WaitingRoom();
	}

	/// <summary>
	/// Clears per-game GameInfo and resets the profile, result panel and clock before a round is
	/// shown.
	/// </summary>
	public void InitGame()
	{
		masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1f);

		Is_GotoWaitingRoom = false;

		GameInfo.totalPlayTime = 0;
		GameInfo.retryCount = 0;

		GameInfo.categoryList.Clear();
		GameInfo.quizId = 0;
		GameInfo.quiz = string.Empty;
		GameInfo.quizIdList.Clear();
		GameInfo.exampleList.Clear();

		// -1 marks that no category is selected.
		GameInfo.selectCategoryIndex = -1;

		InitGameRoom();
		InitResultPanel();
		ClockAndTimeBarAnimationOFF();
	}

	/// <summary>
	/// Blanks the profile widgets and disables its skeleton until SetMyProfile fills them.
	/// </summary>
	public void InitGameRoom()
	{
		Profile.UserIdText.text = string.Empty;
		Profile.UserNicknameText.text = string.Empty;
		Profile.UserLevel_Prefab.gameObject.SetActive(false);
		Profile.Skeleton_Graphic.skeletonDataAsset = null;
		Profile.Skeleton_Graphic.enabled = false;
	}

	public void SetMyProfile()
	{
		// 내 정보 
		Profile.UserIdText.text = UserInfo.userId.ToString();
		Profile.UserNicknameText.text = UserInfo.userNickname;
		Profile.UserLevel_Prefab.SetLevel(false, true);
		Helper.GameRoomCharacterSetting(Profile.Skeleton_Graphic, UserInfo.userCharacter.characterName);
	}

	/// <summary>
	/// Called by ShowQuiz before PLAY is set, so the countdown starts from a freshly set timer.
	/// </summary>
	public void StartRunAway()
	{
		SetQuizTimer();
		ClockAndTimeBarAnimationOFF();
		SetMyProfile();
	}

	/// <summary>
	/// Chooses the state after setup: result if either player is past step 29, otherwise whose turn
	/// roomIn reports.
	/// </summary>
	public void PlayRunAway()
	{
		if (RunAwayRoom_Manager.roomIn.userStep > 29 || RunAwayRoom_Manager.roomIn.targetStep > 29)
		{
			GameState = GAME_STATE.RESULT;
			ShowResult();
		}
		else
		{
			if (RunAwayRoom_Manager.roomIn.isMyTurn)
			{
				GameState = GAME_STATE.RUNMYTURN;
			}
			else
			{
				GameState = GAME_STATE.RUNNOTTURN;
			}
		}
	}

	/// <summary>
	/// Readies the quiz panel from GameInfo.quiz (filled by Helper.SetQuiz), then sets PLAY, which
	/// starts the FixedUpdate countdown, and opens the popup.
	/// </summary>
	public void ShowQuiz()
	{
		StartRunAway();
		AllButtonBlueSprite();
		AllButtonActive();
		AllButtonTextColorWhite();
		QuizText.text = GameInfo.quiz;
		ShuffleAnswerList();
		SetTakeCount();
		GameState = GAME_STATE.PLAY;
		PopupManager.Instance.PopupOpen(QuizPanel, true);
	}

	/// <summary>
	/// Ignored unless it is the player's turn. Stores the chosen step, previews its reward, then
	/// asks the server for a quiz.
	/// </summary>
	public void SelectStep(int selectStep)
	{
		if(GameState != GAME_STATE.RUNMYTURN)
		{
			return;
		}

		// currentQuizCount holds the chosen step number; ActiveO, InActiveO and the answer request
		// all read it.
		GameInfo.currentQuizCount = selectStep;

		RunAwayRoom_Manager.NoBonusText.enabled = true;
		RunAwayRoom_Manager.BonusObject.SetActive(false);

		// Shows the reward of the first matching step entry, or NoBonusText when none matches.
		for (int i = 0; i < masterAgent.RunAway_StepList.Count; i++)
		{
			if (GameInfo.currentQuizCount.Equals(masterAgent.RunAway_StepList[i].step))
			{
				RunAwayRoom_Manager.NoBonusText.enabled = false;
				RunAwayRoom_Manager.BonusObject.SetActive(true);
				// All icons are hidden first, so at most one shows; index 0 Gem, 1 Gold, 2
				// Vitamin, 3 Move.
				for (int j = 0; j < RunAwayRoom_Manager.BonusImages.Length; j++)
				{
					RunAwayRoom_Manager.BonusImages[j].enabled = false;
				}
				switch (masterAgent.RunAway_StepList[i].rewardType)
				{
				case "Gem":
					RunAwayRoom_Manager.BonusImages[0].enabled = true;
					break;
				case "Gold":
					RunAwayRoom_Manager.BonusImages[1].enabled = true;
					break;
				case "Vitamin":
					RunAwayRoom_Manager.BonusImages[2].enabled = true;
					break;
				case "Move":
					RunAwayRoom_Manager.BonusImages[3].enabled = true;
					break;
				}
				// Unlike the board icons, the value is shown raw after "+ ", without
				// Helper.FormatComma.
				RunAwayRoom_Manager.BonusText.text = "+ " + masterAgent.RunAway_StepList[i].rewardValue;
				break;
			}
		}

		SetTakeCount();

		masterAgent.HttpGetSend<RES_RunAwayQuiz>("runaway/quiz/" + UserInfo.userId + "/" + GameInfo.roomId, (res, code) =>
		{
			if (code.Equals(200) && res.userId == UserInfo.userId)
			{
				// END_GAME skips the quiz and goes to the result once the popup is confirmed.
				if (string.IsNullOrEmpty(res.result) == false && res.result.Equals("END_GAME"))
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("runaway.END_GAME"), true, POPUP_TYPE.OK_ONLY, ()=>{					
						GameState = GAME_STATE.RESULT;
						ShowResult();
					});
				}
				else
				{
					Helper.SetQuiz(res.quizList);
					ShowQuiz();
				}
			}
			else
			{
				// On failure only a log is written and GameState stays RUNMYTURN, so another step
				// can be tapped.
				masterAgent.Log(" === RunAwayQuiz 실패 === ");
			}
			res = null;
		});
	}

	/// <summary>
	/// Only works in PLAY while GameInfo.IS_Playing is set. It locks the buttons, highlights the
	/// pick and reports it.
	/// </summary>
	public void SelectAnswer(GameObject obj)
	{
		if (GameState != GAME_STATE.PLAY || GameInfo.IS_Playing == false)
			return;

		AllButtonInActive();
		string answer = obj.tag;
		// The answer index is the last character of the button's tag, e.g. a tag ending in 3 sends
		// 3; only one digit is read.
		int i = int.Parse(answer.Substring(answer.Length - 1, 1));

		obj.GetComponent<Image>().sprite = YellowButtonSprite;
		obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);

		// Leaving PLAY stops the FixedUpdate countdown and makes further taps return early while
		// the request runs.
		GameState = GAME_STATE.RUNMYTURN;

		masterAgent.HttpGetSend<RES_RunAwayAnswer>("runaway/answer/" + UserInfo.userId + "/" + GameInfo.roomId + "/" + GameInfo.quizId + "/" + i + "/" + GameInfo.currentQuizCount, (res, code) =>
		{
			if (code == 200 && res.userId == UserInfo.userId)
			{
				// Right: store the move and show O. Wrong: show X, which then hands the turn over.
				if (res.isRight)
				{
					isFinish = res.isFinish;
					moveStep = res.moveStep;

					ActiveO();
					Helper.CharacterAnimation(Profile.Skeleton_Graphic, CHARACTER_ANIMATION.win, false);

				}
				else
				{
					ActiveX();
					Helper.CharacterAnimation(Profile.Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);
				}
			}
			else
			{
				MasterAgent.Instance.Log(" === RunAwayGameAnswer 실패 === ");
			}
		});
	}

	/// <summary>
	/// Reports a timeout by sending -1 as the answer for the current quiz and step.
	/// </summary>
	public void QuizDrop()
	{
		masterAgent.HttpGetSend<RES_RunAwayAnswer>("runaway/answer/" + UserInfo.userId + "/" + GameInfo.roomId + "/" + GameInfo.quizId + "/-1/" + GameInfo.currentQuizCount, (res, code) =>
		{
			if (code == 200 && res.userId == UserInfo.userId)
			{
				// After a FixedUpdate timeout the state is already RUNNOTTURN; the check only sets
				// it, and the flag, if it still differs.
				if (GameState != GAME_STATE.RUNNOTTURN)
				{
					isNotTurnShow = true;
					GameState = GAME_STATE.RUNNOTTURN;
				}
				PopupManager.Instance.PopupClose(QuizPanel);
			}
			else
			{
				MasterAgent.Instance.Log(" === RunAwayGameAnswer 실패 === ");
			}
		});
	}

	/// <summary>
	/// If the player's step is above 29 the game ends; otherwise the next step is armed and the
	/// hand pointer is rebuilt, as in Start.
	/// </summary>
	public void CharacterMoveEnd()
	{
		if (RunAwayRoom_Manager.roomIn.userStep > 29)
		{
			GameState = GAME_STATE.RESULT;
			masterAgent.audioAgent.stopAudio();
			ShowResult();
		}
		else
		{
			RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].parent.GetComponent<Button>().enabled = true;
			if (RunAwayRoom_Manager.roomIn.userStep < 29)
			{
				RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1].GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOnMeImage;
			}
			Destroy(RunAwayRoom_Manager.HandObject);
			if (RunAwayRoom_Manager.roomIn.userStep == 1 || RunAwayRoom_Manager.roomIn.userStep == 2
				|| RunAwayRoom_Manager.roomIn.userStep == 5 || RunAwayRoom_Manager.roomIn.userStep == 6
				|| RunAwayRoom_Manager.roomIn.userStep == 7 || RunAwayRoom_Manager.roomIn.userStep == 10
				|| RunAwayRoom_Manager.roomIn.userStep == 12 || RunAwayRoom_Manager.roomIn.userStep == 13
				|| RunAwayRoom_Manager.roomIn.userStep == 17 || RunAwayRoom_Manager.roomIn.userStep == 18
				|| RunAwayRoom_Manager.roomIn.userStep == 19 || RunAwayRoom_Manager.roomIn.userStep == 22
				|| RunAwayRoom_Manager.roomIn.userStep == 25 || RunAwayRoom_Manager.roomIn.userStep == 26)
			{
				RunAwayRoom_Manager.HandObject = Instantiate(RunAwayRoom_Manager.RunAway_Hand_L);
			}
			else
			{
				RunAwayRoom_Manager.HandObject = Instantiate(RunAwayRoom_Manager.RunAway_Hand_R);
			}
			RunAwayRoom_Manager.HandObject.gameObject.SetParent(RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep + 1]);
		}
	}

	/// <summary>
	/// Marks the answered step as passed and disables its button. Then it pops the O mark and runs
	/// InActiveO when the pop ends.
	/// </summary>
	public void ActiveO()
	{
		RunAwayRoom_Manager.StepTransforms[GameInfo.currentQuizCount].parent.GetComponent<Button>().enabled = false;
		RunAwayRoom_Manager.StepTransforms[GameInfo.currentQuizCount].GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOnImage;
		Destroy(RunAwayRoom_Manager.HandObject);

		masterAgent.audioAgent.PlayAudio("Osound", 1f);

		O_Object.SetActive(true);

		// Scales from zero to full over 0.3 s with an elastic ease; InActiveO sets the scale back
		// to zero so the next pop animates again.
		O_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(()=>{

			StartCoroutine(InActiveO());

		});
	}

	/// <summary>
	/// Pops the X mark the same way, then InActiveX hands the turn to the opponent.
	/// </summary>
	public void ActiveX()
	{
		masterAgent.audioAgent.PlayAudio("Xsound", 1f);

		X_Object.SetActive(true);

		X_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(()=>{
			StartCoroutine(InActiveX());

		});
	}

	/// <summary>
	/// After 0.3 s hides the O and closes the quiz. It shows the chosen step's reward for 1 s when
	/// one exists, then moves the character by moveStep.
	/// </summary>
	IEnumerator InActiveO()
	{
		yield return new WaitForSeconds(0.3f);

		O_Object.SetActive(false);
		O_Object.localScale(Vector3.zero);

		PopupManager.Instance.PopupClose(QuizPanel);

		for (int i = 0; i < masterAgent.RunAway_StepList.Count; i++)
		{
			if (GameInfo.currentQuizCount.Equals(masterAgent.RunAway_StepList[i].step))
			{
				// A "None" reward falls through to the plain move below, as does a step with no
				// entry.
				if (masterAgent.RunAway_StepList[i].rewardType.Equals("None") == false)
				{
					// An unlisted type keeps the previous IconIndex.
					switch (masterAgent.RunAway_StepList[i].rewardType)
					{
					case "Gem":
						RunAwayRoom_Manager.RunAway_Get.IconIndex = 0;
						break;
					case "Gold":
						RunAwayRoom_Manager.RunAway_Get.IconIndex = 1;
						break;
					case "Vitamin":
						RunAwayRoom_Manager.RunAway_Get.IconIndex = 2;
						break;
					case "Move":
						RunAwayRoom_Manager.RunAway_Get.IconIndex = 3;
						break;
					}
					RunAwayRoom_Manager.RunAway_Get.GetValue = masterAgent.RunAway_StepList[i].rewardValue;
					RunAwayRoom_Manager.RunAway_Get.gameObject.SetActive(true);

					yield return new WaitForSeconds(1f);

					RunAwayRoom_Manager.RunAway_Get.gameObject.SetActive(false);
					RunAwayRoom_Manager.RunAwayCharacter_Move.CharacterMove(moveStep);

					// yield break skips the final move call, so the character moves only once.
					yield break;
				}
				break;
			}
		}

		RunAwayRoom_Manager.RunAwayCharacter_Move.CharacterMove(moveStep);
	}

	/// <summary>
	/// After 0.3 s hides the X, then sets RUNNOTTURN with the flag so FixedUpdate runs the
	/// opponent-turn switch.
	/// </summary>
	IEnumerator InActiveX()
	{
		yield return new WaitForSeconds(0.3f);

		X_Object.SetActive(false);
		X_Object.localScale(Vector3.zero);

		isNotTurnShow = true;
		GameState = GAME_STATE.RUNNOTTURN;

		PopupManager.Instance.PopupClose(QuizPanel);
	}

	/// <summary>
	/// Posts the room and quiz ids. On 200 it fills the left half of the popup from the player's
	/// entry and the right half from every other entry, then starts the popup sequence.
	/// </summary>
	public void ShowResult()
	{
		REQ_RunAwayResult req = new REQ_RunAwayResult();
		req.roomId = GameInfo.roomId;
		req.quizIdList = GameInfo.GetQuizIdList();

		masterAgent.HttpPostSend<RES_RunAwayResult>("runaway/result", req, (res, code) =>
		{
			if (code.Equals(200))
			{
				GameState = GAME_STATE.RESULT;
				RunAwayResultPopup resultPopup = ResultPopup.GetComponent<RunAwayResultPopup>();

				for (int i = 0; i < res.resultList.Count; i++)
				{
					RunAwayResultList resultList = res.resultList[i];
					if (res.resultList[i].userId == UserInfo.userId)
					{
						resultPopup.Skeleton_Graphic_L.Clear();
						resultPopup.Skeleton_Graphic_L.enabled = false;
						if (string.IsNullOrEmpty(UserInfo.userCharacter.characterName) == false)
						{
							Helper.RunAwayResultCharacterSetting(resultPopup.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);
						}
						resultPopup.LevelPrefab_L.SetLevel(resultList.userGrade, resultList.iconCount, true, true);
						resultPopup.UserNickname_L.text = resultList.nickname;
						UserInfo.userGrade = resultList.userGrade;
						UserInfo.iconCount = resultList.iconCount;
						resultPopup.WinEffect_L.SetActive(resultList.isWin);
						resultPopup.WinStarPaticle_L.SetActive(resultList.isWin);
						resultPopup.WinPanel_L.SetActive(resultList.isWin);
						resultPopup.LosePanel_L.SetActive(!resultList.isWin);

						// Clamped to 0..30 before display, as in Start, e.g. 31 shows 30.
						if (resultList.step > 30)
						{
							resultList.step = 30;
						}
						else if (resultList.step < 0)
						{
							resultList.step = 0;
						}

						resultPopup.Step_L.text = resultList.step.ToString();

						if (resultList.isWin)
						{
							resultPopup.UserResultBG_L.sprite = resultPopup.Yellow_BG;
							resultPopup.MainResultBG.sprite = resultPopup.Yellow_BG;
							// Spins the win effect a full turn every 5 s with linear easing;
							// SetLoops(-1) repeats it without end.
							resultPopup.WinEffect_L.rectTransform().DORotate(new Vector3(0, 0, 360), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
							resultPopup.game_result = GAME_RESULT.WIN;
						}
						else
						{
							resultPopup.UserResultBG_L.sprite = resultPopup.Gray_BG;
							resultPopup.MainResultBG.sprite = resultPopup.Gray_BG;
							resultPopup.game_result = GAME_RESULT.LOSE;
						}
						// Totals start at "0" before SetLevelInfo receives the entry.
						resultPopup.TotalExp.text = "0";
						resultPopup.TotalGold.text = "0";
						resultPopup.ExpCharacter.text = "0";
						resultPopup.GoldCharacter.text = "0";

						resultPopup.resultList = resultList;
						UserInfo.userGold = resultList.userGold;
						resultPopup.SetLevelInfo(resultList);
					}
					else
					{
						// The opponent's grade, icons and gold go to PlayerInfo rather than
						// UserInfo.
						Helper.RunAwayResultCharacterSetting(resultPopup.Skeleton_Graphic_R, resultList.characterName);
						resultPopup.LevelPrefab_R.SetLevel(resultList.userGrade, resultList.iconCount, true, true);
						resultPopup.UserNickname_R.text = resultList.nickname;
						PlayerInfo.userGold = resultList.userGold;
						PlayerInfo.userGrade = resultList.userGrade;
						PlayerInfo.iconCount = resultList.iconCount;
						resultPopup.WinEffect_R.SetActive(resultList.isWin);
						resultPopup.WinStarPaticle_R.SetActive(resultList.isWin);
						resultPopup.WinPanel_R.SetActive(resultList.isWin);
						resultPopup.LosePanel_R.SetActive(!resultList.isWin);

						if (resultList.step > 30)
						{
							resultList.step = 30;
						}
						else if (resultList.step < 0)
						{
							resultList.step = 0;
						}

						resultPopup.Step_R.text = resultList.step.ToString();

						if (resultList.isWin)
						{
							resultPopup.UserResultBG_R.sprite = resultPopup.Yellow_BG;
							resultPopup.WinEffect_R.rectTransform().DORotate(new Vector3(0, 0, 360), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
						}
						else
						{
							resultPopup.UserResultBG_R.sprite = resultPopup.Gray_BG;
						}

					}
				}
				masterAgent.audioAgent.stopAudio();
				// The login timeout is started here and restarted when the popup appears, so its
				// wait counts from the popup.
				StartCoroutine(ShowResultPopup());
				StartMoveToLoginScene();
				isResultLoad = true;
			}
		});
	}

	/// <summary>
	/// Waits 1 s, plays the game-set animation to its end, waits for isResultLoad, then restarts
	/// the timeout and shows the popup.
	/// </summary>
	public IEnumerator ShowResultPopup()
	{
		yield return new WaitForSeconds(1f);

		// The animation runs as a coroutine on masterAgent, so its life is tied to that object;
		// yielding it waits until it finishes.
		yield return masterAgent.StartCoroutine(GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());

		// ShowResult sets isResultLoad right after this coroutine reaches its first yield, so the
		// flag is normally set by now; otherwise it checks once per frame.
		while (!isResultLoad)
		{
			yield return 0;
		}

		StartMoveToLoginScene();
		ResultPopup.SetActive(true);
	}

	public void InitStepList()
	{
	}

	/// <summary>
	/// Hides the result popup and returns every widget, panel and slider on it to an empty,
	/// inactive state before a round.
	/// </summary>
	public void InitResultPanel()
	{
		ResultPopup.SetActive(false);

		RunAwayResultPopup resultPopup = ResultPopup.GetComponent<RunAwayResultPopup>();

		resultPopup.UserResultBG_L.sprite = resultPopup.Yellow_BG;
		resultPopup.UserResultBG_R.sprite = resultPopup.Yellow_BG;
		resultPopup.WinStarPaticle_L.SetActive(false);
		resultPopup.WinStarPaticle_R.SetActive(false);

		resultPopup.Skeleton_Graphic_L.skeletonDataAsset = null;
		resultPopup.Skeleton_Graphic_L.enabled = false;
		resultPopup.Skeleton_Graphic_R.skeletonDataAsset = null;
		resultPopup.Skeleton_Graphic_R.enabled = false;
		resultPopup.LevelPrefab_L.gameObject.SetActive(false);
		resultPopup.LevelPrefab_R.gameObject.SetActive(false);

		resultPopup.UserNickname_L.text = string.Empty;
		resultPopup.UserNickname_R.text = string.Empty;
		resultPopup.TotalExp.text = string.Empty;
		resultPopup.TotalGold.text = string.Empty;
		resultPopup.ExpCharacter.text = string.Empty;
		resultPopup.GoldCharacter.text = string.Empty;

		resultPopup.UserLevelPrefab.gameObject.SetActive(false);
		resultPopup.LevelSlider.minValue = 0;
		resultPopup.LevelSlider.maxValue = 0;
		resultPopup.SliderLevelText.text = string.Empty;

		resultPopup.WinPanel_L.SetActive(false);
		resultPopup.WinPanel_R.SetActive(false);
		resultPopup.WinEffect_L.SetActive(false);
		resultPopup.WinEffect_R.SetActive(false);

		resultPopup.LosePanel_L.SetActive(false);
		resultPopup.LosePanel_R.SetActive(false);

		resultPopup.DrawPanel.SetActive(false);

		resultPopup.LevelUpPopup.SetActive(false);

	}

	/// <summary>
	/// Hides every game panel, leaving the waiting-room view.
	/// </summary>
	public void Show_WaitingRoom()
	{
		QuizPanel.SetActive(false);
		ResultPopup.SetActive(false);
		O_Object.SetActive(false);
		X_Object.SetActive(false);
		GameSetPanel.SetActive(false);
		GameStartPanel.SetActive(false);
	}

	public void NoShow_GameRoom()
	{
	}

	/// <summary>
	/// Stops the timeout while deciding. During play a confirm popup leads to GoLobby, and closing
	/// it restarts the timeout.
	/// </summary>
	public void LobbyButtonWithPopup()
	{
		StopMoveToLoginScene();
		if (GameInfo.IS_Playing)
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("runaway.giveupGame"), true, POPUP_TYPE.OK_CLOSE, () => 
			{ 
				GoLobby();
			}, ()=>{ 
				StartMoveToLoginScene(); 
			});
		}
		else
		{
			GoLobby();
		}
	}

	public void GoToLobby()
	{
		GoLobby();
	}

	/// <summary>
	/// In a turn state it leaves the room; in any other state, PLAY and RESULT included, it cancels
	/// matchmaking. It moves to the lobby only on a matching success response.
	/// </summary>
	private void GoLobby()
	{
		GameInfo.IS_CurtainAnimationTime = false;

		if (GameState == GAME_STATE.RUNMYTURN || GameState == GAME_STATE.RUNNOTTURN)
		{
			REQ_RunAwayGameOut req = new REQ_RunAwayGameOut();
			req.roomId = GameInfo.roomId;

			masterAgent.HttpPostSend<RES_RunAwayGameOut>("runaway/out/" + UserInfo.userId + "/" + GameInfo.roomId, req, (res, code) =>
			{
				if (code == 200 && UserInfo.userId == res.userId && GameInfo.roomId == res.roomId)
				{
					GameInfo.roomId = string.Empty;
					GameInfo.IS_Playing = false;
					GameInfo.IS_Waiting = true;

					MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1f);
					masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
					return;
				}
			});

		}
		else
		{
			REQ_RequestMatching req = new REQ_RequestMatching();
			req.gameType = GAME_TYPE.Runaway;
			req.requestType = "CANCEL";
			// Invited friend ids are sent only when the list has entries.
			if(GameInfo.InvitingFriendIdList.Count > 0)
				req.inviteUserId = GameInfo.InvitingFriendIdList;

			masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, (res, code) =>
			{
				if (code == 200 && res.requestType.Equals("CANCEL"))
				{
					// NOT_FOUND_USER is treated like OK: nothing is left to cancel, so the lobby
					// move goes ahead.
					if (res.result == "OK" || res.result == "NOT_FOUND_USER")
					{
						GameInfo.roomId = string.Empty;
						GameInfo.gameSocketUrl = string.Empty;

						MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1f); 
						masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
					}
					   
				}
			});
		}
	}

	public void StartMoveToLoginScene()
	{
		masterAgent.Log("====================> 코루틴 시작 <=====================");

		// Uses the string overloads because StopCoroutine(string) only stops coroutines started by
		// name. Stopping first turns a second call into a restart with a full wait instead of a
		// parallel timer.
		StopCoroutine("MoveToLoginScene");
		StartCoroutine("MoveToLoginScene");
	}

	public void StopMoveToLoginScene()
	{
		masterAgent.Log("====================> 코루틴 정지 <=====================");

		StopCoroutine("MoveToLoginScene");
	}

	/// <summary>
	/// After Helper.QUIZ_WAIT_TIME, if the game type is still Runaway, a popup closes the game
	/// socket, clears room data and loads the login scene.
	/// </summary>
	public IEnumerator MoveToLoginScene()
	{
		yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);

		masterAgent.Log("====================> 코루틴 실행 <=====================");

		if (Helper.GetGameType() == GAME_TYPE.Runaway)
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, ()=>{
				masterAgent.GameSocketClose();
				GameInfo.roomId = string.Empty;
				GameInfo.gameSocketUrl = string.Empty;
				GameInfo.IS_Playing = false;
				StartCoroutine(Helper.GoToMoveScene("Login", true));
			});
		}
	}

    /// <summary>
    /// Closes the quiz, sets up the not-turn character and fan effect, and opens the not-turn popup
    /// 1 s later through QuizXEffect.
    /// </summary>
    public void QuizX()
    {
        PopupManager.Instance.PopupClose(this.QuizPanel);
        if (string.IsNullOrEmpty(UserInfo.userCharacter.characterName) == false)
        {
            Helper.NotTurnCharacterSetting(RunAwayRoom_Manager.NotTurnObject.Skeleton_Graphic, UserInfo.userCharacter.characterName);
        }
        this.RunAwayRoom_Manager.Fan_Effect.QuizXEffect();
        StartCoroutine("QuizXEffect");
    }

    private IEnumerator QuizXEffect()
    {
        yield return new WaitForSeconds(1f);
        PopupManager.Instance.PopupOpen(RunAwayRoom_Manager.NotTurnObject.gameObject, false);
    }

    public void NotTurnPopupClose()
    {
        this.RunAwayRoom_Manager.Fan_Effect.QuizNotTurnClose();
    }
}
