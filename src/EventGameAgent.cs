/*
 * Runs one timed event quiz round, from the start animation through answers to a posted result.
 * Awake sets a 180-second play time. After the start animation the state becomes PLAY, and
 * FixedUpdate drains the time slider. A correct answer shows the O mark and then fetches the next
 * quiz. A wrong answer or running out of time plays the game-set animation and posts the result.
 * Round data lives in the static GameInfo and UserInfo, so InitEventGame must clear GameInfo
 * before a new round loads quizzes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class EventGameAgent : GameAgent
{
	private MasterAgent masterAgent;
	private static EventGameAgent instance = null;
	public UnityEngine.Camera mainCamera;
	public GAME_STATE GameState;
	public LevelPrefab UserLevelPrefab;
	public Text UserNameText;
	public SkeletonGraphic Skeleton_Graphic;
	public Button ProfileCover;
	public GameObject O_Object;
	public GameObject X_Object;

	public GameObject GameStartPanel;
	public GameObject GameSetPanel;
	public Text TimeSecText;

	/// <summary>
	/// Reuses the component already in the scene if there is one, and otherwise creates a new
	/// GameObject named "GameAgent" holding a fresh component.
	/// </summary>
	public static EventGameAgent Instance

	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EventGameAgent)) as EventGameAgent;
			}
			if (instance == null)
			{
				GameObject gameObject = new GameObject("GameAgent");
				instance = gameObject.AddComponent(typeof(EventGameAgent)) as EventGameAgent;
			}
			return instance;
		}
	}

	/// <summary>
	/// Stops audio left from the previous scene. The 180 here matches the "180sec" label set in
	/// GameStart and is the base for the used time in EventGameResult.
	/// </summary>
	private void Awake()
	{
		masterAgent = MasterAgent.Instance;
		masterAgent.audioAgent.stopAudio();

		GameInfo.playTime = 180;

		GameInfo.IS_Playing = true;
	}
	// Use this for initialization
	void Start()
	{
		StartCoroutine(GameStart());
	}

	/// <summary>
	/// Runs each physics tick while in PLAY. IsTimeOutAnimationPlay keeps the 30-second warning
	/// from restarting every tick. Switching to RESULT at zero makes the timeout branch run once.
	/// The label truncates, so a value of 29.98 shows "29sec".
	/// </summary>
	void FixedUpdate()
	{
		if (GameState == GAME_STATE.PLAY)
		{
			if (QuizTimeSlider.value <= 30)
			{
				if (!IsTimeOutAnimationPlay)
				{
					ClockAndTimeBarAnimationON();
				}
			}

			if (QuizTimeSlider.value <= 0)
			{
				AllButtonInActive();
				ClockAndTimeBarAnimationOFF();
				StartCoroutine(RequestEventGameResult());
				GameState = GAME_STATE.RESULT;
				return;
			}

			QuizTimeSlider.value -= Time.deltaTime;
			TimeSecText.text = (int)QuizTimeSlider.value + "sec";
		}  
	}

	

	/// <summary>
	/// The start request goes out before the animation. The state turns PLAY only after the
	/// animation ends, so the timer stays still and answers are rejected until then.
	/// </summary>
	IEnumerator GameStart()
	{
		masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1.0f);
		TimeSecText.text = "180sec";
		RequestEventGameStart();
		GameStartPanel.SetActive(true);
		yield return StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());
		GameState = GAME_STATE.PLAY;
	}

	public void SetProfile()
	{
		UserLevelPrefab.SetLevel(false, true);

		UserNameText.text = UserInfo.userNickname;

        Helper.GameRoomCharacterSetting(Skeleton_Graphic, UserInfo.userCharacter.characterName);

		// Listeners are cleared first because a retry calls this again, and handlers would
		// otherwise stack.
		ProfileCover.onClick.RemoveAllListeners();
		ProfileCover.onClick.AddListener(() =>
		{
			Helper.ProfileShow(UserInfo.userId);
		});

	}

	/// <summary>
	/// Called from the start response before Helper.SetQuiz, so quiz ids and counts from an earlier
	/// round do not carry over.
	/// </summary>
	public void InitEventGame()
	{
		SetQuizTimer();
		TakeCounts.InitTakeCount();
		QuizText.text = string.Empty;

		for (int i = 0; i < ExampleList.Length; i++)
		{
			ExampleList[i].GetComponentInChildren<Text>().text = string.Empty;
		}

		GameInfo.quizIdList.Clear(); 

		GameInfo.exampleList.Clear();

		GameInfo.totalQuizCount = 0;

		GameInfo.currentQuizCount = 0;

		ClockAndTimeBarAnimationOFF();
		AllButtonBlueSprite();
		ResultPopup.SetActive(false);
	}

	public void RequestEventGameStart()
	{
		SetProfile();
		string data = "event/start/" + UserInfo.userId;
		masterAgent.HttpGetSend<RES_EventStart>(data, (RES_EventStart res, int code) =>
		{

			if (code == 200)
			{
				InitEventGame();
				Helper.SetQuiz(res.quizList);
				ShowQuiz();
			}
			else
			{
				Debug.Log("==== REQ_RankingStart 실패! ====");
			}
		});
	}

	/// <summary>
	/// Re-enables the answer buttons that RequestEventGameAnswer disabled, and counts each quiz
	/// shown.
	/// </summary>
	public void ShowQuiz()
	{
		GameInfo.currentQuizCount++;

		AllButtonBlueSprite();
		AllButtonActive();
		AllButtonTextColorWhite();
		ClockAndTimeBarAnimationOFF();

		QuizText.text = GameInfo.quiz;

		ShuffleAnswerList();  //문제의 정답과 보기를 랜덤으로 배치하는 함수                      

		// 보유 중인 계산기, 돋보기, 타이머 수량체크
		SetTakeCount();
	}

	public void RequestEventGameAnswer(int selectAnswer)
	{
		// 1. 게임상태
		if (GameState != GAME_STATE.PLAY)
		{
			return;
		}

		// 2. 타임오버
		if (QuizTimeSlider.value <= 0)
		{
			return;
		}

		// Disabling the buttons blocks a second submission until the next ShowQuiz.
		AllButtonInActive();

		REQ_EventAnswer reqEventAnswer = new REQ_EventAnswer();
		reqEventAnswer.quizId = GameInfo.quizId;
		reqEventAnswer.answer = selectAnswer;

		// The user id, quiz id and chosen answer all travel in the URL path of a GET request.
		String data = "event/answer/" + UserInfo.userId + "/" + GameInfo.quizId + "/" + selectAnswer;
		masterAgent.HttpGetSend<RES_EventAnswer>(data, (RES_EventAnswer res, int code) =>
		{

			if (code == 200 && res.userId == UserInfo.userId)
			{
				if (res.isRight)
				{
					ActiveO();
					Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.win, false);
					// totalQuizCount grows only on correct answers.
					GameInfo.totalQuizCount++;
				} else
				{
					ActiveX();
					Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);
					// A wrong answer ends the round. No next quiz is requested on this path.
					StartCoroutine(RequestEventGameResult());
				}
			}
			else
			{
				Debug.Log(" === eventGameAnswer 실패 === ");
			}
		});
	}
    
	public void RequestEventGameNext()
	{
		REQ_EventNextQuiz reqEventNextQuiz = new REQ_EventNextQuiz();
		reqEventNextQuiz.quizIdList = GameInfo.GetQuizIdList();

		String data = "event/nextQuiz/" + UserInfo.userId;
		masterAgent.HttpGetSend<RES_EventNextQuiz>(data, (RES_EventNextQuiz res, int code) =>
		{

			if (code == 200 && res.userId == UserInfo.userId)
			{
				Helper.SetQuiz(res.quizList);
				ShowQuiz();
			} else
			{
				Debug.Log(" === eventNextQuiz 실패 === ");
			}
		});
	}

	 IEnumerator RequestEventGameResult(int selectAnswer = 0)
	{
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());
		EventGameResult(selectAnswer);
	}
	public void EventGameResult(int selectAnswer = 0)
	{
		GameState = GAME_STATE.RESULT;

		masterAgent.audioAgent.stopAudio();
		StopCoroutine("TimeOutSound");
		REQ_EventResult reqEventResult = new REQ_EventResult();
		// Rounds the used time to one decimal. For example, 180 minus a slider value of 42.37
		// gives 137.63, which formats as "137.6" and parses back to 137.6.
		GameInfo.totalUsedTime = float.Parse((GameInfo.playTime - QuizTimeSlider.value).ToString("N1"));
		reqEventResult.usedTime = GameInfo.totalUsedTime;
		// The last quiz id is dropped before the id list is copied into the request.
		GameInfo.RemoveLastQuizId();
		reqEventResult.quizIdList = GameInfo.GetQuizIdList();

		masterAgent.HttpPostSend<RES_EventResult>("event/result", reqEventResult, (RES_EventResult res, int code) =>
		{
			// The popup is started whatever status code comes back.
			StartCoroutine(ShowResultPopup(res));
		});
	}

	IEnumerator ShowResultPopup(RES_EventResult res)
	{
		yield return new WaitForSeconds(0.5f);
		// Starts the countdown to the Login scene before filling the popup.
		StartMoveToLoginScene();
		ResultPopup.GetComponent<EventResultPopup>().SetResultPopup(res);
	}

	public void ActiveO()
	{
		masterAgent.audioAgent.PlayAudio("Osound",1.0f);
		O_Object.SetActive(true);
		// Grows the mark to full size over 0.3 s with an OutBack ease, then hides it.
		SelreriaChain.rectTransform(O_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
		{
			StartCoroutine(InActiveO());
		});
	}

	public void ActiveX()
	{
		masterAgent.audioAgent.PlayAudio("Xsound", 1.0f);
		X_Object.SetActive(true);
		SelreriaChain.rectTransform(X_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
		{
			StartCoroutine(InActiveX());
		});
	}

	IEnumerator InActiveO()
	{
		yield return new WaitForSeconds(0.3f);
		O_Object.SetActive(false);
		// Scale is reset to zero so the next tween grows from nothing. The next quiz is scheduled
		// 0.4 s later by method name, so renaming RequestEventGameNext breaks this call.
		SelreriaChain.localScale(O_Object, Vector3.zero);
		Invoke("RequestEventGameNext", 0.4f);
	}

	IEnumerator InActiveX()
	{
		yield return new WaitForSeconds(0.3f);
		X_Object.SetActive(false);
		SelreriaChain.localScale(X_Object, Vector3.zero);
	}

	/// <summary>
	/// The button stays non-interactable while the request is in flight and is re-enabled in the
	/// callback whatever the outcome. On "OK", GameStart requests a new start, which resets the
	/// round.
	/// </summary>
	public void Retry(GameObject obj)
	{
		if (obj != null)
		{
			obj.GetComponent<Button>().interactable = false;
		}
		string data = "event/retry/" + UserInfo.userId;
		masterAgent.HttpGetSend<RES_EventRetry>(data, (RES_EventRetry res, int code) =>
		{
			if (obj != null)
			{
				obj.GetComponent<Button>().interactable = true;
			}
			if (code == 200 && res.userId == UserInfo.userId)
			{
				if (res.result == "OK")
				{
					StartCoroutine(GameStart());

					ResultPopup.SetActive(false);
					GameSetPanel.SetActive(false);
				}
				else if(res.result == "NotEnoughCount")
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("eventgame.notEnoughCount"), false, POPUP_TYPE.OK_ONLY, () =>
					{
						Helper.isNextStage = false;
						LoadLobby();
					});
				}
			}
			else
			{
				Debug.Log(" === EventRetry 실패 === ");
			}
		});
	}

	public void StartMoveToLoginScene()
	{
		Debug.Log("====================> 코루틴 시작 <=====================");
		// Stopping before starting keeps a single countdown running. Both calls must use the
		// string form for StopCoroutine by name to match.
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
		yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);
		Debug.Log("====================> 코루틴 실행 <=====================");

		// After Helper.QUIZ_WAIT_TIME, and only for the Event game type, a popup sends the player
		// to the Login scene.
		if (Helper.GetGameType() == GAME_TYPE.Event)
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, () =>
			{
				StartCoroutine(Helper.GoToMoveScene("Login", true));
			});
		} 
	}
}
