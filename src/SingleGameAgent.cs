/*
 * Runs a ten-quiz single-player round. Start calls ReStart, whose coroutine sends the start
 * request while the intro animation plays, then sets GameState to PLAY when that animation ends.
 * The start response resets the board, stores the star thresholds and shows the first quiz.
 * FixedUpdate then counts the quiz timer down and moves the star gauge. Answers to quizzes one to
 * nine go through the answer request, whose O or X animation, like a timeout's X, ends in a
 * next-quiz request that sets PLAY again. The tenth answer or timeout goes to the result request,
 * which fills the result popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DG.Tweening;
using UnityEngine.UI;

using Spine.Unity;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;

public class SingleGameAgent : GameAgent {
	private static SingleGameAgent instance = null;
    private MasterAgent masterAgent;

    public Camera mainCamera;

    public GAME_STATE GameState;

    public Slider StarPointSlider;
    public Text StarPointText;

    public Transform[] StarPointTransformList;
    public LevelPrefab UserLevelPrefab;

    public Text UserNameText;

    public SkeletonGraphic Skeleton_Graphic;
    public Button ProfileCover;

    public GameObject O_Object, X_Object;
    public GameObject GameStartPanel;
    public GameObject GameSetPanel;
    public GameObject Combo;

    public ScoreBoard ScoreBoard;

    /// <summary>
    /// Whether the previous quiz was answered correctly; with ComboCount it decides when the combo
    /// display appears.
    /// </summary>
    private bool isRight = false;

    //최대 콤보와, 중간 콤보체크 저장
    [HideInInspector]
    public int ComboCount = 0;
    [HideInInspector]
    public int MaxComboCount = 0;

    private bool IsStarPointAnimationPlay = false;
    private int StarPointListIndex = 0;

    private List<long> StarPointList = new List<long>();


    //===================================================
    // SingleGameAgent 의 instance 를 제어한다.
    //===================================================
    public static SingleGameAgent Instance {
        // Looks for an existing SingleGameAgent in the scene first, and only when none is found
        // creates a GameObject named GameAgent with the component; later calls reuse the cached
        // reference.
        get {
            if( instance == null ) {
                // object 탐색
                instance = FindObjectOfType(typeof(SingleGameAgent)) as SingleGameAgent;
            }

            // 탐색 후, 없으면 생성하여 할당함.
            if( instance == null ) {
                GameObject singleton = new GameObject("GameAgent");
                instance = singleton.AddComponent( typeof(SingleGameAgent) ) as SingleGameAgent;
			}

			return instance;
		}
	}

    /// <summary>
    /// Stops any playing audio on entry; the round music starts later in ReStart.
    /// </summary>
    void Awake() {
        masterAgent = MasterAgent.Instance;

        masterAgent.audioAgent.stopAudio();

        GameInfo.IS_Playing = true;
    }

    void Start() {
        ReStart();
    }

    /// <summary>
    /// Runs each physics step, where Time.deltaTime is the fixed step, so the timer and gauge
    /// advance in game seconds regardless of frame rate. Input and the timer follow this agent's
    /// own GameState field, not GameInfo.GameState.
    /// </summary>
    void FixedUpdate() {

        if (GameState == GAME_STATE.PLAY) {
            // The clock warning starts at four seconds left; the IsTimeOutAnimationPlay check
            // skips the call while that flag is set.
            if (QuizTimeSlider.value <= 4f && IsTimeOutAnimationPlay == false)
            {
                ClockAndTimeBarAnimationON();
            }

            // On timeout no answer request is sent, so the quiz gets no quizInfoList entry; the
            // score board marks it wrong and the combo breaks. For quizzes one to nine, ActiveX
            // leads on to the next-quiz request; on the tenth, the result request goes out with
            // answer 0.
            if (QuizTimeSlider.value <= 0f) {
                GameState = GAME_STATE.RESULT;

                ScoreBoard.ResultScoreBoard(GameInfo.currentQuizCount, false);

                isRight = false;
                ComboCount = 0;
                if (GameInfo.currentQuizCount >= 10)
                {
                    SingleGameResult();
                }
                else
                {
                    ActiveX(false);
                    Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);
                    AllButtonInActive();
                    ClockAndTimeBarAnimationOFF();
                }
                return;
            } else {
                QuizTimeSlider.value -= Time.deltaTime;
            }
        }

        // The shown number is itself the counter: each step it is parsed, raised by 500 per second
        // and written back, e.g. a 0.02 s step adds 10. When either the text or the slider reaches
        // totalPoint, the animation ends and the exact total is shown.
        if (IsStarPointAnimationPlay) {
            float plusPoint = float.Parse(StarPointText.text);
            if ((long)plusPoint >= GameInfo.totalPoint)
            {
                IsStarPointAnimationPlay = false;
                StarPointText.text = Com.Selreria.Game.Support.Helper.FormatComma<float>(GameInfo.totalPoint);
            }
            else if (StarPointSlider.value >= GameInfo.totalPoint)
            {
                IsStarPointAnimationPlay = false;
                StarPointText.text = Com.Selreria.Game.Support.Helper.FormatComma<float>(GameInfo.totalPoint);
            }
            else
            {
                StarPointSlider.value += Time.deltaTime * 500;
                StarPointText.text = Helper.FormatComma((int)(plusPoint + (Time.deltaTime * 500)));
                // Once the slider passes the next star's threshold, that star pulses and the index
                // moves on, so each star pulses once, in order; e.g. with thresholds 100, 300 and
                // 600 the stars pulse as the slider passes each.
                if (StarPointListIndex < 3 && StarPointList[StarPointListIndex] <= StarPointSlider.value) {
                    StarPointAnimation();
                }
            }
        }
    }
    
    public void ReStart() {
        masterAgent.audioAgent.PlayAudio("gameRoom_bgm");
        StartCoroutine(GameStart());
    }

    //===================================================
    // 게임 설정
    //===================================================
    public IEnumerator GameStart() {
        GameSetPanel.SetActive(false);

        // The request is sent without waiting; the intro animation runs meanwhile, and PLAY is set
        // when it finishes, whether or not the response has arrived.
        RequestSingleGameStart();

        GameStartPanel.SetActive(true);
        yield return StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());

        GameState = GAME_STATE.PLAY;
    }

    //프로필 세팅
    public void SetProfile() {
        UserLevelPrefab.SetLevel ( false, true );
        UserNameText.text = Com.Selreria.Game.Common.UserInfo.userNickname;

        Com.Selreria.Game.Support.Helper.GameRoomCharacterSetting(Skeleton_Graphic, Com.Selreria.Game.Common.UserInfo.userCharacter.characterName);
        
        ProfileCover.onClick.AddListener(()=> { Com.Selreria.Game.Support.Helper.ProfileShow(Com.Selreria.Game.Common.UserInfo.userId); });
    }

    #region Single 게임 세팅 관련 스크립트
    /// <summary>
    /// Returns the round to empty: gauge and timer at zero, quiz texts blank, GameInfo round lists
    /// and totals cleared, combo counters zeroed.
    /// </summary>
    public void InitSingleGame()
    {
        //======================================================
        //별 Point슬라이더 초기화
        StarPointListIndex = 0;
        StarPointSlider.maxValue = 0;
        StarPointSlider.value = 0;
        StarPointText.text = "0";
        StarPointList.Clear();
        //======================================================
        
        //======================================================
        //퀴즈 타이머 초기화
        QuizTimeSlider.maxValue = 10;
        QuizTimeSlider.value = 0;
        //======================================================

        //======================================================
        //테이크 카운트 초기화
        TakeCounts.InitTakeCount();
        //======================================================

        //======================================================
        //퀴즈 관련 초기화
        QuizText.text = string.Empty;
        for (int i = 0; i < ExampleList.Length; ++i ) {
            ExampleList[i].GetComponentInChildren<Text>().text = string.Empty;
        }
        GameInfo.quizIdList.Clear();
        GameInfo.exampleList.Clear();

        GameInfo.totalPoint = 0;
        GameInfo.totalQuizCount = 0;
        GameInfo.totalUsedTime = 0;
        GameInfo.quizInfoList.Clear();
        GameInfo.quizCategory = string.Empty;
        //======================================================

        //퀴즈 타이머 정지
        ClockAndTimeBarAnimationOFF();

        //전체 버튼 푸른색 상태로 초기화
        AllButtonBlueSprite();

        //결과창 초기화.
        ResultPopup.SetActive(false);


        //=========================================================
        //Score보드 초기화.
        Combo.SetActive(false);
        ScoreBoard.InitScoreBoard();

        isRight = false;
        ComboCount = 0;
        MaxComboCount = 0;

        UserLevelPrefab.SetLevel(false, true);
    }


    public void RequestSingleGameStart()
    {
        SetProfile();

        REQ_SingleStart req = new REQ_SingleStart();

        string reqUrl = "singleGame/start/" + UserInfo.userId + "/" + req.chapterNumber + "/" + req.stageNumber;

        masterAgent.HttpGetSend<RES_SingleStart>(reqUrl, (res, code) =>
        {
            // Any code other than 200 only logs; nothing is reset and no quiz is shown.
            if (code == 200)
            {
                // Must run before the new values are stored, because it clears StarPointList and
                // the GameInfo lists; calling it later would wipe this round's thresholds.
                InitSingleGame();

                // The round length is set to ten here, while FixedUpdate and
                // RequestSingleGameAnswer compare against 10 directly.
                GameInfo.totalQuizCount = 10;
                GameInfo.currentQuizCount = 0;
                GameInfo.scoreCount = 0;
                GameInfo.playTime = 15;
                GameInfo.maxStarPoint = res.maxStarPoint;
                GameInfo.firstStarPoint = res.firstStarPoint;
                GameInfo.secondStarPoint = res.secondStarPoint;
                GameInfo.thirdStarPoint = res.thirdStarPoint;

                Helper.SetQuiz(res.quizList);

                // Order matters: indexes 0 to 2 must match StarPointTransformList, which
                // StarPointAnimation pulses by the same index.
                StarPointList.Add(GameInfo.firstStarPoint);
                StarPointList.Add(GameInfo.secondStarPoint);
                StarPointList.Add(GameInfo.thirdStarPoint);

                SetStarPointGauge();  //별 게이지 셋팅
                ShowQuiz(); //퀴즈 셋팅
            }
            else
            {
                Debug.Log("==== REQ_SingleGameStart 실패! ====");
            }
        });
    }
    #endregion

    #region 점수판 별 갯수 조정
    public void SetStarPointGauge() {
        StarPointSlider.maxValue = GameInfo.maxStarPoint;
        StarPointSlider.value = 0;
        StarPointText.text = "0";
        
        SetStarPosition(1, GameInfo.firstStarPoint);
        SetStarPosition(2, GameInfo.secondStarPoint);
        SetStarPosition(3, GameInfo.thirdStarPoint);
    }

    /// <summary>
    /// Index is 1-based, unlike StarPointListIndex. The x position is the threshold's share of the
    /// slider width, e.g. width 600, maxStarPoint 3000 and starPoint 1000 give 200. The math is in
    /// float, so maxStarPoint 0 yields Infinity or NaN rather than an exception.
    /// </summary>
    public void SetStarPosition(int Index, long starPoint) {
        float sizeDeltaX = StarPointSlider.GetComponent<RectTransform>().sizeDelta.x;
        Vector2 pos = Vector2.zero;
        float position_x = sizeDeltaX * starPoint / GameInfo.maxStarPoint;
        pos.x = position_x;
        pos.y = 11;

        StarPointTransformList[Index - 1].gameObject.rectTransform().anchoredPosition = pos;
    }
    #endregion


    /// <summary>
    /// Grows the O mark over 0.3 s, then InActiveO hides it 0.3 s later. Only then is the next quiz
    /// requested, unless isLastQuiz was passed by the result path; ActiveX follows the same
    /// sequence.
    /// </summary>
    public void ActiveO(bool isLastQuiz = false)
    {
        masterAgent.audioAgent.PlayAudio("Osound");

        O_Object.SetActive(true);
        O_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            StartCoroutine(InActiveO(isLastQuiz));
        });
    }

    public void ActiveX(bool isLastQuiz = false)
    {
        masterAgent.audioAgent.PlayAudio("Xsound");

        X_Object.SetActive(true);
        X_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            StartCoroutine(InActiveX(isLastQuiz));
        });
    }

    IEnumerator InActiveO(bool isLastQuiz = false)
    {
        yield return new WaitForSeconds(0.3f);
        O_Object.SetActive(false);
        O_Object.localScale(Vector3.zero);

        if (!isLastQuiz)
        {
            RequestSingleGameNext();
        }
    }

    IEnumerator InActiveX(bool isLastQuiz = false)
    {
        yield return new WaitForSeconds(0.3f);
        X_Object.SetActive(false);
        X_Object.localScale(Vector3.zero);

        if (!isLastQuiz)
        {
            RequestSingleGameNext();
        }
    }

    #region 별갯수 증가 관련 함수
    /// <summary>
    /// Adds to the round total at once; FixedUpdate then moves the gauge toward it at 500 points
    /// per second.
    /// </summary>
    public void PlusStarPoint(long getPoint) {
        GameInfo.totalPoint += getPoint;
        GameInfo.getPoint = getPoint;   //얻은 점수 저장

        IsStarPointAnimationPlay = true;
    }

    private void StarPointAnimation() {
        // Pulses the current star to 1.5 and back over 0.2 s in total, then advances the index;
        // FixedUpdate keeps the index below 3 before calling.
        Sequence tween = DOTween.Sequence();
        tween.Append(StarPointTransformList[StarPointListIndex].gameObject.rectTransform().DOScale(1.5f, 0.1f));
        tween.Append(StarPointTransformList[StarPointListIndex].gameObject.rectTransform().DOScale(1, 0.1f));
        
        StarPointListIndex++;
    }
    #endregion

    #region 결과 보여주기 관련 함수(선서버 방식)
    /// <summary>
    /// Counts the quiz first, so the first call makes currentQuizCount 1 and the tenth makes it 10,
    /// which routes that quiz's answer or timeout to the result request.
    /// </summary>
    public void ShowQuiz()
    {
        GameInfo.currentQuizCount++;
        
        AllButtonBlueSprite();
        AllButtonActive();
        AllButtonTextColorWhite();

        ClockAndTimeBarAnimationOFF();
        
        QuizText.text = GameInfo.quiz;
        QuizCategory.ShowCategory(GameInfo.quizCategory);

        ShuffleAnswerList();
        SetTakeCount();

        SetQuizTimer();

        ScoreBoard.OnScoreBoard(GameInfo.currentQuizCount);
    }

    /// <summary>
    /// Ignores taps outside PLAY or after time runs out, and switches to RESULT at once, so a
    /// second tap is dropped until the next quiz sets PLAY again.
    /// </summary>
    public void RequestSingleGameAnswer(int selectAnswer)
    {
        if(GameState != GAME_STATE.PLAY)
        {
            return;
        }

        if (QuizTimeSlider.value <= 0f)
        {
            return;
        }
        
        GameState = GAME_STATE.RESULT;
        AllButtonInActive();

        if (GameInfo.currentQuizCount >= 10) {
            SingleGameResult(selectAnswer);
            return;
        } else {
            REQ_SingleAnswer req = new REQ_SingleAnswer();

            req.answer = selectAnswer;
            req.quizId = GameInfo.quizId;
            // The value sent as usedTime is the slider's remaining value rounded to one decimal,
            // e.g. 6.37 becomes 6.4; the same value is added to GameInfo.totalUsedTime.
            float usedTime = float.Parse(QuizTimeSlider.value.ToString("N1"));
            req.usedTime = usedTime;
            GameInfo.totalUsedTime += usedTime;
            req.combo = ComboCount;
            Debug.Log("================> usedTime : " + usedTime);
            

            string reqUrl = "singleGame/answer/" + UserInfo.userId + "/" + req.quizId + "/" + req.answer + "/" + req.usedTime + "/" + req.combo;
            masterAgent.HttpGetSend<RES_SingleAnswer>(reqUrl, (res, code) =>
            {
                // A reply for another user id counts as failure: it only logs, leaving RESULT set
                // and the buttons inactive.
                if (code == 200 && res.userId == UserInfo.userId)
                {
                    SingleQuizInfo quizInfo = new SingleQuizInfo();

                    quizInfo.quizId = req.quizId;
                    quizInfo.answer = req.answer;
                    quizInfo.usedTime = req.usedTime;
                    quizInfo.isRight = res.isRight;
                    quizInfo.getPoint = res.getPoint;

                    GameInfo.quizInfoList.Add(quizInfo);

                    ScoreBoard.ResultScoreBoard(GameInfo.currentQuizCount, res.isRight);

                    if (res.isRight) {
                        ActiveO();
                        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.win, false);

                        GameInfo.scoreCount++;

                        if (res.getPoint > 0) {
                            PlusStarPoint(res.getPoint);
                        }

                        // The first correct answer after a miss moves ComboCount from 0 to 1
                        // without showing anything. Each further correct answer raises it, updates
                        // MaxComboCount and shows the combo. E.g. three correct in a row give 1, 2
                        // and 3, with the combo shown at 2 and 3 and MaxComboCount 3.
                        if (isRight == true)
                        {
                            ComboCount++;

                            if(ComboCount > MaxComboCount)
                            {
                                MaxComboCount = ComboCount;
                            }

                            // Switching the object off and on re-enables it, so its enable-time
                            // behaviour runs again with the new count.
                            Combo.SetActive(false);
                            Combo.GetComponent<Combo>().ComboCount = ComboCount;
                            Combo.SetActive(true);
                        }
                        else
                        {
                            ComboCount++;
                        }
                        
                        isRight = true;
                        
                    }
                    else {
                        ActiveX();
                        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);
                        isRight = false;
                        ComboCount = 0;
                    }

                }
                else {
                    Debug.Log(" === SingleGameAnswer 실패 === ");
                }
            });
        }
    }

    /// <summary>
    /// Asks for the next quiz by user, chapter and stage from GameInfo. PLAY is set only after
    /// ShowQuiz has loaded the quiz and timer, so the countdown starts on the new quiz; on failure
    /// the state stays RESULT.
    /// </summary>
    public void RequestSingleGameNext()
    {
        REQ_SingleNextQuiz req = new REQ_SingleNextQuiz();
        req.chapterNumber = GameInfo.chapterNumber;
        req.stageNumber = GameInfo.stageNumber;
        req.quizIdList = GameInfo.GetQuizIdList();

        string reqUrl = "singleGame/nextQuiz/" + UserInfo.userId + "/" + GameInfo.chapterNumber + "/" + GameInfo.stageNumber;

        masterAgent.HttpGetSend<RES_SingleNextQuiz>(reqUrl, (res, code) =>
        {
            if (code == 200 && res.userId == UserInfo.userId)
            {
                Helper.SetQuiz(res.quizList);
           
                ShowQuiz();

                GameState = GAME_STATE.PLAY;
            }
            else
            {
                Debug.Log(" === SingleGameNext 실패 === ");
            }
        });

    }

    /// <summary>
    /// Handles the tenth quiz, from an answer or a timeout (answer 0 by default). The last quiz is
    /// recorded locally as wrong with no points, and then the whole quizInfoList is posted. The
    /// server's isRight and getPoint decide which mark is shown and whether points are added. The
    /// true flag on the mark stops another quiz from being requested.
    /// </summary>
    public void SingleGameResult(int selectAnswer = 0) {

        masterAgent.audioAgent.stopAudio();

        ClockAndTimeBarAnimationOFF();

        REQ_SingleResult req = new REQ_SingleResult();

        req.answer = selectAnswer;
        req.isItem = GameInfo.useItem;
        float usedTime = float.Parse(QuizTimeSlider.value.ToString("N1"));
        req.usedTime = usedTime;
        GameInfo.totalUsedTime += usedTime;
        req.combo = ComboCount;
        Debug.Log("================> usedTime : " + usedTime);

        SingleQuizInfo quizInfo = new SingleQuizInfo();
        quizInfo.quizId = req.quizId;

        quizInfo.answer = req.answer;
        quizInfo.usedTime = req.usedTime;
        quizInfo.isRight = false;
        quizInfo.getPoint = 0;

        GameInfo.quizInfoList.Add(quizInfo);
        req.quizInfoList = GameInfo.quizInfoList;

        masterAgent.HttpPostSend<RES_SingleResult>("singleGame/result", req, (res, code) =>
        {
            ScoreBoard.ResultScoreBoard(GameInfo.currentQuizCount, res.isRight);

            if (res.isRight) {
                
                ActiveO(true);
                Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.win, false);
                GameInfo.scoreCount++;

                if (res.getPoint > 0) {
                    PlusStarPoint(res.getPoint);
                }

                if (isRight == true)
                {
                    ComboCount++;

                    if(ComboCount > MaxComboCount)
                    {
                        MaxComboCount = ComboCount;
                    }

                    Combo.SetActive(false);
                    Combo.GetComponent<Combo>().ComboCount = ComboCount;
                    Combo.SetActive(true);
                }
                else
                {
                    ComboCount++;
                }
            }
            else {
                ActiveX(true);
                Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, false);
            }
            

            StartCoroutine(ShowResultPopup(res));

            //마지막 문제에서 응답이 없을 경우 로그인으로 이동하는 코루틴 함수
            StartMoveToLoginScene();
        });
    }
    #endregion
    /// <summary>
    /// Waits 2 s so the last mark and the star gauge can play, then runs the game-set animation to
    /// its end before filling the popup.
    /// </summary>
    private IEnumerator ShowResultPopup(RES_SingleResult res) {
        yield return new WaitForSeconds(2.0f);
        
        yield return StartCoroutine(GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());
        
        ResultPopup.GetComponent<SingleResultPopup>().SetResultPopup(res);
    }

    //답변이 넘어오지 않아서 로그인 페이지로 돌아가는 코루틴 관련 함수들
    public void StartMoveToLoginScene()
    {
        Debug.Log("====================> 코루틴 시작 <=====================");
        // The string form of StopCoroutine only stops coroutines started by name, so both calls
        // use the name. Stopping first leaves a single timer and restarts its countdown.
        StopCoroutine("MoveToLoginScene");
        StartCoroutine("MoveToLoginScene");
    }

    public void StopMoveToLoginScene()
    {
        Debug.Log("====================> 코루틴 정지 <=====================");
        StopCoroutine("MoveToLoginScene");
    }

    /// <summary>
    /// Waits Helper.QUIZ_WAIT_TIME, then acts only in practice games, opening an OK-only popup
    /// whose button loads the Login scene; for other game types the coroutine just ends.
    /// </summary>
    public IEnumerator MoveToLoginScene()
    {
        yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);
        
        Debug.Log("====================> 코루틴 실행 1 <=====================");

        if (Helper.GetGameType() == GAME_TYPE.PRACTICE) // 연습게임
        {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY, () =>
            {
                StartCoroutine(Helper.GoToMoveScene("Login", true));
            });
        }
    }
}
