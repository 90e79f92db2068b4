/*
 * Runs one solo ranking quiz session in a Unity scene. GameStart plays the room music, asks the
 * server for a quiz set over HTTP and, once the start panel animation ends, sets GameState to
 * PLAY. While in PLAY, FixedUpdate counts the slider-based timer down and ends the game when it
 * reaches zero. Each answer is checked by the server: a right answer shows the O mark and then
 * chains to RequestRankingGameNext, while a wrong answer shows the X mark and goes to the result
 * flow. The result flow posts the used time and quiz ids, shows the result popup and starts the
 * delayed MoveToLoginScene coroutine, and Retry can restart the whole sequence through GameStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Spine.Unity;
using DG.Tweening;
using I2.Loc;

public class RankingGameAgent : GameAgent
{
    /// <summary>
    /// Backing field for Instance; it is filled lazily on first access, not in Awake.
    /// </summary>
    private static RankingGameAgent instance = null;

    private MasterAgent masterAgent;

    public Camera mainCamera;

    [HideInInspector]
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
	/// Returns the scene's RankingGameAgent, searching with FindObjectOfType on first use and
	/// creating a new GameObject named GameAgent with the component attached if none is found.
	/// </summary>
	public static RankingGameAgent Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(RankingGameAgent)) as RankingGameAgent;
			}
			if (instance == null)
			{
				GameObject gameObject = new GameObject("GameAgent");
				instance = (gameObject.AddComponent(typeof(RankingGameAgent)) as RankingGameAgent);
			}
			return instance;
		}
	}

    /// <summary>
    /// playTime is set to 180 here, before any result is computed; RankingGameResult subtracts the
    /// remaining slider value from it.
    /// </summary>
    private void Awake()
    {
        masterAgent = MasterAgent.Instance;

        masterAgent.audioAgent.stopAudio();

        GameInfo.playTime = 180;
        GameInfo.IS_Playing = true;
    }

    private void Start()
    {
        StartCoroutine(GameStart());
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step, so the slider loses one unit per
    /// elapsed second. Example: at 29.98 the clock animation starts once (guarded by
    /// IsTimeOutAnimationPlay) and the label reads 29sec, since the int cast truncates.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameState.Equals(GAME_STATE.PLAY))
        {
            if ((QuizTimeSlider.value <= 30f) && (IsTimeOutAnimationPlay == false))
            {
                ClockAndTimeBarAnimationON();
            }
            
            if (QuizTimeSlider.value <= 0f)
            {
                AllButtonInActive();

                ClockAndTimeBarAnimationOFF();

                // GameState becomes RESULT right after the coroutine starts, so this timeout
                // branch runs only once per game.
                StartCoroutine(RequestRankingGameResult());

                GameState = GAME_STATE.RESULT;
            }
            else
            {
                QuizTimeSlider.value -= Time.deltaTime;
                TimeSecText.text = (int)QuizTimeSlider.value + "sec";
            }
        }
    }

    /// <summary>
    /// GameState keeps its previous value until the start animation finishes, so neither the
    /// countdown nor RequestRankingGameAnswer acts during the intro. The start request is sent
    /// before the panel animates, so its reply may arrive during the animation.
    /// </summary>
    private IEnumerator GameStart()
    {
        masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1.0f);

        TimeSecText.text = "180sec";

        RequestRankingGameStart();

        GameStartPanel.SetActive(true);

        yield return StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());

        GameState = GAME_STATE.PLAY;
    }

    /// <summary>
    /// Adds a new click listener on each call, and RequestRankingGameStart calls it on every
    /// GameStart, including after a retry.
    /// </summary>
    public void SetProfile()
    {
        UserLevelPrefab.SetLevel(false, true);
        UserNameText.text = UserInfo.userNickname;

        Helper.GameRoomCharacterSetting(Skeleton_Graphic, UserInfo.userCharacter.characterName);

        ProfileCover.onClick.AddListener(() => Helper.ProfileShow(UserInfo.userId));
    }

    /// <summary>
    /// Resets the GameInfo counters and lists, clears the quiz and answer texts, and restores the
    /// timer and buttons; it runs only after the start request succeeds.
    /// </summary>
    public void InitRankingGame()
    {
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

        SetQuizTimer();
        ClockAndTimeBarAnimationOFF();
        AllButtonBlueSprite();

        ResultPopup.SetActive(false);
    }

    public void RequestRankingGameStart()
    {
        SetProfile();

        string url = "ranking/start" + "/" + UserInfo.userId;

        // On code 200 the state is reset before Helper.SetQuiz loads the new list, so ShowQuiz
        // then shows the first quiz; any other code only logs.
        masterAgent.HttpGetSend<RES_RankingStart>(url,

            (res, code) =>
            {
                if (code == 200)
                {
                    InitRankingGame();

                    Helper.SetQuiz(res.quizList);

                    ShowQuiz();
                }
                else
                {
                    Debug.Log("==== REQ_RankingStart 실패! ====");
                }
            }

        );
    }

    /// <summary>
    /// currentQuizCount is raised before the quiz is drawn, so the first quiz shown counts as 1.
    /// </summary>
    public void ShowQuiz()
    {
        GameInfo.currentQuizCount++;

        AllButtonBlueSprite();
        AllButtonActive();
        AllButtonTextColorWhite();

        ClockAndTimeBarAnimationOFF();

        QuizText.text = GameInfo.quiz;

        ShuffleAnswerList();

        SetTakeCount();
    }

    /// <summary>
    /// Ignores the click unless the game is in PLAY with time left. Buttons are disabled at once,
    /// so a second tap cannot send another answer while the request is pending.
    /// </summary>
    public void RequestRankingGameAnswer(int selectAnswer)
    {
        if (!GameState.Equals(GAME_STATE.PLAY))
        {
            return;
        }

        if (QuizTimeSlider.value <= 0f)
        {
            return;
        }

        AllButtonInActive();

        REQ_RankingAnswer reqRankingAnswer = new REQ_RankingAnswer();

        reqRankingAnswer.quizId = GameInfo.quizId;
        reqRankingAnswer.answer = selectAnswer;

        string url = "ranking/answer" + "/" + UserInfo.userId + "/" + GameInfo.quizId + "/" + selectAnswer;

        masterAgent.HttpGetSend<RES_RankingAnswer>(url,

            (res, code) =>
            {
                // A reply is accepted only when its userId matches the local user. A right answer
                // raises totalQuizCount and, through ActiveO, later fetches the next quiz; a wrong
                // answer ends the game through RequestRankingGameResult.
                if ((code == 200) && (res.userId== UserInfo.userId))
                {
                    if (res.isRight)
                    {
                        ActiveO();

                        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.win, false);

                        GameInfo.totalQuizCount++;
                    }
                    else
                    {
                        ActiveX();

                        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);

                        StartCoroutine(RequestRankingGameResult());
                    }
                }
                else
                {
                    Debug.Log(" === RankingGameAnswer 실패 === ");
                }

			}

        );
    }

    /// <summary>
    /// Called by name through Invoke in InActiveO, so renaming it breaks the right-answer chain.
    /// </summary>
    public void RequestRankingGameNext()
    {
        REQ_RankingNextQuiz reqRankingNextQuiz = new REQ_RankingNextQuiz();

        reqRankingNextQuiz.quizIdList = GameInfo.GetQuizIdList();

        string url = "ranking/nextQuiz" + "/" + UserInfo.userId;

        masterAgent.HttpGetSend<RES_RankingNextQuiz>(url,

            (res, code) =>
            {
                if ((code == 200) && (res.userId == UserInfo.userId))
                {
                    Helper.SetQuiz(res.quizList);

                    ShowQuiz();
                }
                else
                {
                    Debug.Log(" === RankingNextQuiz 실패 === ");
                }

			}

        );
    }

    /// <summary>
    /// Waits 0.5 seconds and then the game-set animation before sending the result; selectAnswer is
    /// only passed on to RankingGameResult.
    /// </summary>
    private IEnumerator RequestRankingGameResult(int selectAnswer = 0)
    {
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());

        RankingGameResult(selectAnswer);
    }

    public void RankingGameResult(int selectAnswer = 0)
    {
        GameState = GAME_STATE.RESULT;

        masterAgent.audioAgent.stopAudio();
        // StopCoroutine with a string stops only coroutines that were started with the string
        // overload.
        StopCoroutine("TimeOutSound");

        REQ_RankingResult reqRankingResult = new REQ_RankingResult();

        // Example: playTime 180 and slider 42.37 give 137.63, which formats with N1 to 137.6 and
        // parses back, rounding the used time to one decimal.
        GameInfo.totalUsedTime = float.Parse((GameInfo.playTime - QuizTimeSlider.value).ToString("N1"));
        Debug.Log("GameInfo.totalUsedTime : " + GameInfo.totalUsedTime);
        reqRankingResult.usedTime = GameInfo.totalUsedTime;

        // RemoveLastQuizId runs before GetQuizIdList, so the list sent reflects that removal.
        GameInfo.RemoveLastQuizId();

        reqRankingResult.quizIdList = GameInfo.GetQuizIdList();

        masterAgent.HttpPostSend<RES_RankingResult>("ranking/result", reqRankingResult,

            (res, code) =>
            {
                // The reply code is not checked here; the popup coroutine starts for every reply.
                StartCoroutine(ShowResultPopup(res));
            }

        );
    }

    /// <summary>
    /// Waits half a second, then starts the MoveToLoginScene timer before filling the popup with
    /// the server result.
    /// </summary>
    private IEnumerator ShowResultPopup(RES_RankingResult res)
    {
        yield return new WaitForSeconds(0.5f);

        StartMoveToLoginScene();
        ResultPopup.GetComponent<RankingResultPopup>().SetResultPopup(res);
    }

    /// <summary>
    /// Plays the O sound and grows the mark with an elastic 0.3 second tween; when the tween
    /// completes, InActiveO hides it and schedules the next quiz.
    /// </summary>
    public void ActiveO()
    {
        masterAgent.audioAgent.PlayAudio("Osound", 1.0f);

        O_Object.SetActive(true);

        O_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            StartCoroutine(InActiveO());
        });
    }

    public void ActiveX()
    {
        masterAgent.audioAgent.PlayAudio("Xsound", 1.0f);

        X_Object.SetActive(true);

        X_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            StartCoroutine(InActiveX());
        });
    }

    /// <summary>
    /// From tween end to the next-quiz request takes 0.3 s here plus 0.4 s from Invoke. Scale goes
    /// back to zero so the next DOScale grows the mark again.
    /// </summary>
    private IEnumerator InActiveO()
    {
        yield return new WaitForSeconds(0.3f);

        O_Object.SetActive(false);
        O_Object.localScale(Vector3.zero);

        Invoke("RequestRankingGameNext", 0.4f);
    }

    /// <summary>
    /// Nothing is scheduled afterwards, because the wrong-answer path has already started the
    /// result coroutine.
    /// </summary>
    private IEnumerator InActiveX()
    {
        yield return new WaitForSeconds(0.3f);

        X_Object.SetActive(false);
        X_Object.localScale(Vector3.zero);
    }

    /// <summary>
    /// obj is the pressed button's GameObject and may be null; its Button is disabled while the
    /// retry request is pending.
    /// </summary>
    public void Retry(GameObject obj)
    {
        if (obj != null)
        {
            obj.GetComponent<Button>().interactable = false;
        }

        string url = "ranking/retry" + "/" + UserInfo.userId;

        masterAgent.HttpGetSend<RES_RankingRetry>(url,

            (res, code) =>
            {
                if ((code == 200) && (res.userId == UserInfo.userId))
                {
					if (obj != null)
					{
						obj.GetComponent<Button>().interactable = true;
					}

					// OK restarts through GameStart and hides the result and game-set panels.
					// NotEnoughCount shows a localized OK-only popup whose confirm clears
					// Helper.isNextStage and loads the lobby. Any other result string only
					// re-enables the button.
					if (res.result == "OK")
                    {
                        StartCoroutine(GameStart());

                        ResultPopup.SetActive(false);

                        GameSetPanel.SetActive(false);
                    }
                    else if (res.result == "NotEnoughCount")
                    {
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("rankgame.notEnoughCount"), false, POPUP_TYPE.OK_ONLY, () =>
                        {
                            Helper.isNextStage = false;
                            LoadLobby();
                        });
                    }
                }
                else
                {
                    Debug.Log(" === RankingRetry 실패 === ");
                }

			}

        );
    }

    #region 코루틴 플레이
    /// <summary>
    /// Stops any running MoveToLoginScene first, so a second call restarts the wait instead of
    /// running two timers; both calls use the string form, which the stop requires.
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

    /// <summary>
    /// After Helper.QUIZ_WAIT_TIME seconds, and only for the Week game type, opens a popup whose OK
    /// loads the Login scene; for other game types it ends without action.
    /// </summary>
    public IEnumerator MoveToLoginScene()
    {
        yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);

        Debug.Log("====================> 코루틴 실행 1 <=====================");

        GAME_TYPE gameType = Helper.GetGameType();

        if (gameType.Equals(GAME_TYPE.Week))
        {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, () =>
            {
                StartCoroutine(Helper.GoToMoveScene("Login", true));
            });
        }
    }
    #endregion
}
