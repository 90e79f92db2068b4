/*
 * Drives a bingo quiz scene: it resets GameInfo and both players' category boards, opens a game
 * socket, and sends join, category and answer requests. Every socket reply goes to
 * GameService.Instance.ProcessRun, so state changes after a request happen there rather than here.
 * A category tap sends REQ_BingoQuiz and records the chosen index in GameInfo.selectCategoryIndex,
 * and SelectAnswer later sends that index together with GameInfo.quizId. Taps are accepted only
 * while GameState is PLAY, which StartBingo sets.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Com.Selreria.Game.Service;
using Com.Selreria.Game.Agent;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Spine.Unity;

using I2.Loc;

public class BingoGameAgent : GameAgent
{
	private MasterAgent masterAgent;

	//---------------------------------------------------
	//Core
	public Camera mainCamera;

	public GAME_STATE GameState;

	public GameObject QuizPanel;
	
	//Bingo
	public GameObject UserProfile_Left;
	public GameObject UserProfile_Right;
	
	/// <summary>나의 빙고판</summary>
	public GameObject MyBingoPanel;
	/// <summary>상대 빙고판</summary>
	public GameObject UserBingoPanel;

	/// <summary>나의 카테고리 리스트</summary>
	public BingoCategory MyCategoryList;
	/// <summary>상대 카테고리 리스트</summary>
	public BingoCategory UserCategoryList;
	/// <summary>카테고리 버튼 리스트</summary>
	public Button[] CategoryButtonList;

	/// <summary>정답 정답 오브젝트</summary>
	public GameObject O_Object;
	/// <summary>정답 오답 오브젝트</summary>
	public GameObject X_Object;
	public Text RetryText;
	
	

	/// <summary>GameAgent 싱글턴</summary>
	private static BingoGameAgent instance = null;
	/// <summary>GameAgent 싱글턴</summary>
	public static BingoGameAgent Instance
	{
			get {
					// Looks for an instance in the scene first and creates a new GameObject
					// carrying the component only if none is found, then caches it in the static
					// field.
					if (instance == null) {
							instance = FindObjectOfType(typeof(BingoGameAgent)) as BingoGameAgent;
					}

					if (instance == null) {
							GameObject container = new GameObject ("BingoGameAgent");
							instance = container.AddComponent(typeof(BingoGameAgent)) as BingoGameAgent;
					}

					return instance;
			}
	}

	//---------------------------------------------------

	//==================================================================================
	// Init
	//==================================================================================
	#region << Init >>
	private void Awake()
	{
		masterAgent = MasterAgent.Instance;
	}
	#endregion

	
	//==================================================================================
	// Update
	//==================================================================================
	#region << Update >>
	private void Update()
	{
		if (GameState == GAME_STATE.PLAY)
		{
			// Counts the inherited quiz slider down by the seconds elapsed since the last frame,
			// only while GameState is PLAY.
			QuizTimeSlider.value -= Time.deltaTime;
		}
	}
	#endregion

	//==================================================================================
	// CustomEvent
	//==================================================================================
	#region << API_Socket >>
	public void API_Socket_Connect()
	{
		// The callback runs once the game socket opens and only writes a status line into the quiz
		// text.
		masterAgent.GameSocketConnect(UserInfo.gameServerUrl, UserInfo.accessToken, () =>
		{
			QuizText.text = "UserID : " + UserInfo.userId + " GAME SOCKET IS CONNECTED";
			MasterAgent.Instance.Log("gameSocketConnected");
		});
	}

	/// <summary>
	/// 게임소켓에 참여 요청
	/// </summary>
	public void Join()
	{
		REQ_Join msg = new REQ_Join();
		msg.userId = UserInfo.userId;
		// The room id is a fixed literal and is also stored in GameInfo, so later code reads the
		// same room.
		msg.roomId = "quiz-9";
		
		GameInfo.roomId = "quiz-9";
		
		masterAgent.GameSocketSend(msg, (res) => { GameService.Instance.ProcessRun(res); });
	}/// <summary>
	/// 매칭 요청
	/// </summary>
	public void RequestMatching()
	{
		REQ_RequestMatching msg = new REQ_RequestMatching();
		// Matching uses an HTTP POST rather than the socket; the callback only shows the status
		// code and the isMatching flag.
		masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", msg, (res, code) => 
		{
			QuizText.text = "code : " + code + "\n request Matching";
			QuizText.text += "\n 매칭여부 : " + res.isMatching;
		});
	}
	#endregion

	//==================================================================================
	// Methods
	//==================================================================================
	#region << Methods >>
	public void InitGame()
	{
		GameInfo.totalPlayTime = 0;
		GameInfo.retryCount = 0;
		GameInfo.categoryList.Clear();

		GameInfo.quizId = 0;
		GameInfo.quiz = string.Empty;
		GameInfo.exampleList.Clear();
		
		// -1 marks that no category is chosen yet; SelectCategory replaces it before any answer is
		// sent.
		GameInfo.selectCategoryIndex = -1;

		// Category buttons stay disabled until StartBingo enables them.
		InActiveAllCategory();
		
		MyCategoryList.InitCategory();
		UserCategoryList.InitCategory();
		// The result popup has its own pair of category boards, which are reset here along with
		// the live boards.
		ResultPopup.GetComponent<BingoResultPopup>().MyBingoCategory.InitCategory();
		ResultPopup.GetComponent<BingoResultPopup>().UserBingoCategory.InitCategory();
		
		//Init
		RetryText.text = "0";
	}

	public void StartBingo()
	{
		// The timer is set before the state changes to PLAY, so Update only starts counting down
		// after the timer is set.
		SetQuizTimer();

		ActiveAllCategory();
		
		GameState = GAME_STATE.PLAY;
	}
	
	public void ShowQuiz()
	{
		// Resets the answer buttons to blue, enabled, with white text, and stops the clock
		// animation before the new question from GameInfo.quiz is shown.
		AllButtonBlueSprite();
		AllButtonActive();
		AllButtonTextColorWhite();
		
		ClockAndTimeBarAnimationOFF();

		QuizText.text = GameInfo.quiz;
		
		ShuffleAnswerList();


		QuizPanel.SetActive(true);
	}

	/// <summary>
	/// 카테고리 선택.
	/// </summary>
	public void SelectCategory(Text text)
	{
		if (GameState != GAME_STATE.PLAY)
			return;

		// The button text must be two integers joined by an underscore: the first indexes
		// MyCategoryList.CategoryTextList and the second is sent as categoryIndex, so "2_7" sends
		// the text at slot 2 with index 7; int.Parse throws on any other format.
		string[] indexText = text.text.Split('_');
	
		int categoryTextIndex = int.Parse(indexText[0]);
		int categoryIndex = int.Parse(indexText[1]);
		
		REQ_BingoQuiz msg = new REQ_BingoQuiz();
		msg.categoryIndex = categoryIndex;
		GameInfo.selectCategoryIndex = categoryIndex;
		msg.category = MyCategoryList.CategoryTextList[categoryTextIndex].text;

		// The retry flag comes from MyCategoryList for the chosen text slot.
		if (MyCategoryList.IsRetry(categoryTextIndex))
		{
			msg.isRetry = true;
		}
		else
		{
			msg.isRetry = false;
		}
		
		masterAgent.GameSocketSend(msg, (res) => { GameService.Instance.ProcessRun(res); });
	}

	public void SelectAnswer(GameObject obj)
	{
		if (GameState != GAME_STATE.PLAY)
			return;
		
		// Buttons are disabled immediately so that a second tap cannot send another answer before
		// the reply arrives.
		AllButtonInActive();

		string tag = obj.tag;
		// The answer number is the last character of the button's tag, so a tag ending in 3 sends
		// answer 3; only one trailing digit is read.
		int selectAnswer = int.Parse(tag.Substring(tag.Length - 1, 1));

		obj.GetComponent<Image>().sprite = YellowButtonSprite;
		obj.GetComponentInChildren<Text>().color = new Color(0.15f,0.25f,0.35f);
		
		REQ_BingoAnswer msg = new REQ_BingoAnswer();
		msg.categoryIndex = GameInfo.selectCategoryIndex;
		msg.quizId = GameInfo.quizId;
		msg.answer = selectAnswer;

		masterAgent.GameSocketSend(msg, (res) => { GameService.Instance.ProcessRun(res); });
	}

	public void ActiveAllCategory()
	{
		for(int i = 0; i < CategoryButtonList.Length; i++)
		{
			CategoryButtonList[i].interactable = true;
		}
	}
	
	public void InActiveAllCategory()
	{
		for(int i = 0; i < CategoryButtonList.Length; i++)
		{
			CategoryButtonList[i].interactable = false;
		}
	}
	#endregion

}
