/*
 * Runs a quiz-lab evaluation session in which the player answers quizzes fetched over HTTP and
 * then reports on each one. Start plays the room music, shows the profile, runs the start
 * animation and shows the first quiz; GameStart enables the answer buttons once the animation
 * finishes. Choosing an answer, or letting the timer run out, sets GameState to RESULT and opens
 * ReportQuizPopup. From there ReSolvedQuiz replays the same quiz, and RequestNextQuiz fetches
 * another, which on an OK result becomes the current quiz through Helper.SetQuizEvaluate. A
 * NOTHING result or a 500 status returns the player to the Lobby scene.
 */
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

using Com.Selreria.Game.Service;
using Com.Selreria.Game.Agent;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;

public class EvaluateGameAgent : GameAgent
{
	private MasterAgent masterAgent;
	private EvaluateGameAgent gameAgent;
	
	public GAME_STATE GameState;

	public Text UserLevelText;
	public Text UserNameText;
	public SkeletonGraphic Skeleton_Graphic;
	public Button ProfileCover; 

	public GameObject GameStartPanel;
	public GameObject GameSetPanel;
	public GameObject ReportQuizPopup;
	public GameObject Skip_Button_OFF;

	/// <summary>GameAgent 싱글턴</summary>
	private static EvaluateGameAgent instance = null;
	/// <summary>GameAgent 싱글턴</summary>
	public static EvaluateGameAgent Instance
	{
			get {
					if (instance == null) {
							instance = FindObjectOfType(typeof(EvaluateGameAgent)) as EvaluateGameAgent;
					}

					if (instance == null) {
							GameObject container = new GameObject ("GameAgent");
							instance = container.AddComponent(typeof(EvaluateGameAgent)) as EvaluateGameAgent;
					}

					return instance;
			}
	}
	
	private void Awake()
	{
		masterAgent = MasterAgent.Instance;
		// Stops whatever the shared AudioSource was playing before Start begins this scene's
		// music.
		masterAgent.audioAgent.stopAudio();

		GameInfo.IS_Playing = true;
	}

	private void Start()
	{
		masterAgent.audioAgent.PlayAudio("gameRoom_bgm");

		GameInfo.currentQuizCount = 0;
		GameInfo.playTime = 15; // 15초

		SetProfile();

		StartCoroutine(GameStart());
		// isFirstQuiz leaves the answer buttons untouched; GameStart enables them after its
		// animation finishes.
		ShowQuiz(false, true);

		Skip_Button_OFF.SetActive(true);
	}

	#region << Update >>
	private void Update()
	{
		if (GameState == GAME_STATE.PLAY)
		{
			//화살표 제한시간
			if (QuizTimeSlider.value <= 4 && !IsTimeOutAnimationPlay)
			{
				ClockAndTimeBarAnimationON();
			}

			// At zero the round ends as a timeout: the buttons are disabled and the report popup
			// opens, and the return skips this frame's decrement.
			if (QuizTimeSlider.value <= 0)
			{
				GameState = GAME_STATE.RESULT;
				AllButtonInActive();
				ClockAndTimeBarAnimationOFF();
				ReportQuizPopup.SetActive(true);
				return;
			}

			QuizTimeSlider.value -= Time.deltaTime;
		}
	}
	#endregion

	#region << CustomMethods >>
	private void SetProfile()
	{
		UserNameText.text = UserInfo.userNickname;
		UserLevelText.text = "Lv." + UserInfo.userLevel;
		Helper.GameRoomCharacterSetting(Skeleton_Graphic, UserInfo.userCharacter.characterName);
		
		ProfileCover.onClick.AddListener(()=>{
			Helper.ProfileShow(UserInfo.userId);
		});
	}

	/// <summary>
	/// 퀴즈 요청
	/// </summary>
	private void RequestQuiz()
	{
		REQ_QuizLabEvaluate msg = new REQ_QuizLabEvaluate();
		msg.category = GameInfo.SelectCategory.ToString();
		msg.language = GameInfo.SelectLanguage.ToString();

		// The path holds the user id, category and language in that order, with msg supplying the
		// language segment.
		string url = string.Format("quizlab/evaluate/{0}/{1}/{2}", UserInfo.userId, GameInfo.SelectCategory.ToString(), msg.language);

		masterAgent.HttpGetSend<RES_QuizLabEvaluate>(url, (res, code)=>
		{
			// A 200 reply is used only when its userId matches the current user; status codes
			// other than 200 and 500 do nothing.
			if(code == 200){ 
				if(res.userId == UserInfo.userId)
				{
					#region<< 결과가 잇을때>>
					if(res.result == "OK")
					{
						Helper.SetQuizEvaluate(new QuizInfo(){quizId = res.quizId, quiz = res.quiz, exampleList = res.exampleList, category = res.category});
						ShowQuiz();
						GameState = GAME_STATE.PLAY;
						StartCoroutine("ShowSkipButtonAfter2Sec");
						this.ReportQuizPopup.SetActive(false);
					}
					// 결과가 없을때
					else if(res.result == "NOTHING")
					{
						
						masterAgent.isQuizLab = true;
						PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.nothingLobby"), true, POPUP_TYPE.OK_ONLY , () => StartCoroutine(Helper.GoToMoveScene(SceneName.Lobby.ToString(), true)));
					}
					#endregion
				}
			}

			if(code == 500)
			{
				PopupManager.Instance.CustomPopupOpen("오류", true, POPUP_TYPE.OK_ONLY , () => StartCoroutine(Helper.GoToMoveScene(SceneName.Lobby.ToString(), true)));
			}

		});
	}

	public IEnumerator GameStart()
	{
		GameStartPanel.SetActive(true);
		yield return StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());

		GameState = GAME_STATE.PLAY;
		AllButtonActive();
		StartCoroutine("ShowSkipButtonAfter2Sec");
	}

	/// <summary>
	/// 퀴즈 보여주기
	/// </summary>
	/// <param name="isReSolved">다시풀기 유무</param>
	/// <param name="isFirstQuiz">첫문제 유무</param>
	public void ShowQuiz(bool isReSolved = false, bool isFirstQuiz = false)
	{
		AllButtonBlueSprite();
		AllButtonTextColorWhite();
		if (!isFirstQuiz)
		{
			AllButtonActive();
		}

		// A re-solve keeps the question, the category, the answer order and the quiz count; only a
		// new quiz raises the count and reshuffles.
		if (!isReSolved)
		{
			// 다시풀기가 아닐때만
			GameInfo.currentQuizCount++;

			QuizText.text = GameInfo.quiz;
			QuizCategory.ShowCategory(GameInfo.quizCategory);

			ShuffleAnswerList();
		}
		
		ClockAndTimeBarAnimationOFF();

		// The counter wraps back to 1 after 99999.
		if (GameInfo.currentQuizCount > 99999)
		{
			GameInfo.currentQuizCount = 1;
		}

		SetTakeCount();
		SetQuizTimer();
	}

	public void SelectAnswer(int selectAnswer)
	{
		if (GameState != GAME_STATE.PLAY)
			return;
		
		// An answer that arrives after the slider reaches zero is ignored, because Update has
		// already handled the timeout.
		if (QuizTimeSlider.value <= 0)
		{
			return;
		}
		
		GameState = GAME_STATE.RESULT;
		AllButtonInActive();

		// The popup opens 0.3 seconds later through Invoke by method name, so ShowReportQuizPopup
		// must keep its name.
		Invoke("ShowReportQuizPopup", 0.3f);
	}
	private void ShowReportQuizPopup()
	{
		ReportQuizPopup.SetActive(true);
	}
	public void ReSolvedQuiz()
	{
		ReportQuizPopup.SetActive(false);

		ShowQuiz(true);
		// PLAY is restored only after ShowQuiz has reset the timer, so Update counts down from the
		// new value.
		GameState = GAME_STATE.PLAY;

		StartCoroutine("ShowSkipButtonAfter2Sec");
	}

	public void RequestNextQuiz()
	{
		RequestQuiz();
	}
	public void StopEvaluateQuiz()
	{
		MasterAgent.Instance.isQuizLab = true;
		PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.stop"), false, POPUP_TYPE.OK_CLOSE , () => MasterAgent.Instance.StartCoroutine(Helper.GoToMoveScene(SceneName.Lobby.ToString(), true)));		

	}
	
	/// <summary>
	/// Shows Skip_Button_OFF for two seconds and then hides it; callers start this coroutine by
	/// name, so renaming it breaks those calls.
	/// </summary>
	IEnumerator ShowSkipButtonAfter2Sec()
	{
		Skip_Button_OFF.SetActive(true);
		yield return new WaitForSeconds(2f);
		Skip_Button_OFF.SetActive(false);
	}
	#endregion
}
