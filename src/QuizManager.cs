using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Com.Selreria.Game.Support;

/// <summary>
/// 퀴즈 마스터 - 게임매니저
/// </summary>
public class QuizManager : MonoBehaviour
{
    /// <summary>
    /// 게임 상태
    /// </summary>
    private enum STATE
    {
        IDLE,       // 기본
        PLAY,       // 게임 플레이 중
        GAMEOVER    // 게임 시간 종료
    }

    // 마스터 에이전트
    private MasterAgent masterAgent; 

    // 포인트
    public Slider PointSlider;
    /// <summary>
    /// Point 텍스트
    /// </summary>
    public Text PointText;

    /// <summary>
    /// 별 갯수 이동하는 Transfrom List
    /// </summary>
    public Transform[] StarPointTransformList;

    /// <summary>
    /// 골라야 하는 갯수
    /// </summary>
    public Text[] TakeCountList;
    // 우측 상단 게임 목표 관련
    /// <summary>
    /// 골라야 하는 갯수
    /// </summary>
    private int TakeCount; 

    // 문제 내용
    /// <summary>
    /// 퀴즈 보여주는 Text
    /// </summary>
    public Text QuizText;
    /// <summary>
    /// 예시 보여주는 버튼
    /// </summary>
    public GameObject[] ExampleList;
    /// <summary>
    /// 퀴즈 남은 시간 슬라이더 - 0 이하가 되면 ShowOX 실행
    /// </summary>
    public Slider QuizTimeSlider;

    /// <summary>
    /// 퀴즈 리스트
    /// </summary>
    public List<Quiz> QuizList;


    /// <summary>
    /// 획득 포인트
    /// </summary>
    private int TotalQuizPoint;
    /// <summary>
    /// 문제 푸는데 걸린 시간
    /// </summary>
    private float TotalSpanTime;
    /// <summary>
    /// 정답 갯수
    /// </summary>
    private int TotalScore;

    /// <summary>
    /// 시작 오브젝트
    /// </summary>
    public GameObject Start_Object;
    /// <summary>
    /// O 오브젝트
    /// </summary>
    public GameObject O_Object;
    /// <summary>
    /// X 오브젝트
    /// </summary>
    public GameObject X_Object;

    /// <summary>
    /// 파란색 버튼 스프라이트
    /// </summary>
    public Sprite BlueButtonSprite;
    /// <summary>
    /// 노란색 버튼 스프라이트
    /// </summary>
    public Sprite YellowButtonSprite;

    // 게임 상태
    /// <summary>
    /// 게임 상태
    /// </summary>
    private STATE GameState;

    /// <summary>
    /// 최대 시간 - 남은 시간으로 점수 산출
    /// </summary>
    private float QuizMaxTime = 10.0f;

    /// <summary>
    /// 설정 팝업
    /// </summary>
    public GameObject SettingPopup;
    /// <summary>
    /// 닉네임
    /// </summary>
    public Text UserName;
    /// <summary>
    /// 랭크 이름
    /// </summary>
    public Text RankName;

    /// <summary>
    /// 결과 패널
    /// </summary>
    public GameObject ResultPanel;
    /// <summary>
    /// 메인 결과창
    /// </summary>
    public GameObject ResultMainPanel;
    /// <summary>
    /// 퀴즈 점수
    /// </summary>
    public Text PointScoreText;
    /// <summary>
    /// 문제푸는데 걸린 시간
    /// </summary>
    public Text SpanTimeText;
    /// <summary>
    /// 정답 갯수
    /// </summary>
    public Text ScoreText;
    /// <summary>
    /// 혜택
    /// </summary>
    public Text ExpText;
    /// <summary>
    /// 혜택
    /// </summary>
    public Text GoldText;
    /// <summary>
    /// 스타 이미지 리스트
    /// </summary>
    public Image[] StarSpriteList;
    /// <summary>
    /// 스타 켜진 상태
    /// </summary>
    public Sprite OnStar;
    /// <summary>
    /// 스타 꺼진 상태
    /// </summary>
    public Sprite OffStar;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
        // SetQuiz must run before Init, because Init schedules the start animation that leads on
        // to ShowQuiz reading QuizList.
        SetQuiz(); // 퀴즈 리스트에 퀴즈 셋팅
        Init(); // 초기화
        RandomTest(); // 5개 갯수 랜덤 돌리는 함수
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // 퀴즈 타임 시간 줄어들게 만들기
        if (GameState == STATE.PLAY)
        {
            if (QuizTimeSlider.value <= 0)
            {
                // Called with no button, which ShowOX always treats as a wrong answer. It also
                // sets the state to IDLE, so this fires only once per quiz.
                ShowOX();
            }
            else
            {
                QuizTimeSlider.value -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void Init()
    {
        GameState = STATE.IDLE;
        AllButtonInActive();
        TotalQuizPoint = 0;
        PointSlider.value = 0;
        PointText.text = "0";
        // Values set by SetStarPoint are clamped by the slider to 0–700.
        PointSlider.maxValue = 700;

        TakeCountList[0].text = "0";
        TakeCountList[1].text = "0";
        TakeCount = 0;
        QuizText.text = string.Empty;

        QuizTimeSlider.maxValue = QuizMaxTime;
        QuizTimeSlider.value = QuizMaxTime;
        TotalSpanTime = 0.0f;
        TotalScore = 0;
        // After 0.5 s the start banner slides in, and AfterStartAnimation then queues the first
        // quiz.
        Invoke("ShowStartAnimation", 0.5f);
    }

    public void test()
    {
        masterAgent.Log(Com.Selreria.Game.Common.UserInfo.accessToken);
        Com.Selreria.Game.Common.UserInfo.userId = 5;
        masterAgent.Log(Com.Selreria.Game.Common.UserInfo.userId.ToString());

        masterAgent.GameSocketConnect(Com.Selreria.Game.Common.Global.Server("ws://203.0.113.10:8080/selreria-quiz-api/api"), Com.Selreria.Game.Common.UserInfo.accessToken, () =>
        {
            masterAgent.Log("게임소켓 연결 성공!");
        });
    }

    /// <summary>
    /// 랜덤 보기 뽑기 체크용
    /// </summary>
    public void RandomTest()
    {
        List<int> RandomTemp = new List<int>();
        RandomTemp.Add(5);
        RandomTemp.Add(4);
        RandomTemp.Add(3);
        RandomTemp.Add(2);
        RandomTemp.Add(1);
        List<int> TempList = ShuffleList(RandomTemp);

        for (int i = 0; i < TempList.Count; i++)
        {
            masterAgent.Log(TempList[i].ToString());
        }
    }

    /// <summary>
    /// RandomTest()에서 사용
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="inputList"></param>
    /// <returns></returns>
    private List<T> ShuffleList<T>(List<T> inputList)
    {
        List<T> randomList = new List<T>();

        System.Random r = new System.Random();
        int randomIndex = 0;
        // Each picked item is removed from inputList, so the caller's list ends up empty. Every
        // pick is uniform over what remains, which gives an unbiased order.
        while (inputList.Count > 0)
        {
            randomIndex = r.Next(0, inputList.Count);
            randomList.Add(inputList[randomIndex]);
            inputList.RemoveAt(randomIndex);
        }
        return randomList;
    }

    /// <summary>
    /// 퀴즈 정답 세팅
    /// </summary>
    private void SetQuiz()
    {
        QuizList = new List<Quiz>();

        // 1
        Quiz testQuiz1 = new Quiz();
        // AnswerList[0] of every quiz is the correct answer; ShowQuiz only moves it to a random
        // button and ShowOX compares against it.
        testQuiz1.QuizContent = "What is the capital of Philippines?";
        testQuiz1.AnswerList[0] = "Manila";
        testQuiz1.AnswerList[1] = "Cebu";
        testQuiz1.AnswerList[2] = "Davao del Norte";
        testQuiz1.AnswerList[3] = "Quezon";
        QuizList.Add(testQuiz1);

        // 2
        Quiz testQuiz2 = new Quiz();
        testQuiz2.QuizContent = "Who is the national hero of the Philippines?";
        testQuiz2.AnswerList[0] = "Dr.Jose Rizal";
        testQuiz2.AnswerList[1] = "Andres Bonifacio";
        testQuiz2.AnswerList[2] = "Emilio Aquinaldo";
        testQuiz2.AnswerList[3] = "General Gregorio del Pilar";
        QuizList.Add(testQuiz2);

        // 3
        Quiz testQuiz3 = new Quiz();
        testQuiz3.QuizContent = "Carrots are especially rich in what vitamin?";
        testQuiz3.AnswerList[0] = "Vitamin A";
        testQuiz3.AnswerList[1] = "Vitamin C";
        testQuiz3.AnswerList[2] = "Vitamin E";
        testQuiz3.AnswerList[3] = "Vitamin D";
        QuizList.Add(testQuiz3);

        // 4
        Quiz testQuiz4 = new Quiz();
        testQuiz4.QuizContent = "What cocktail comprises vodka, peach schnapps, orange juice and cranberry juice?";
        testQuiz4.AnswerList[0] = "Sex on the Beach";
        testQuiz4.AnswerList[1] = "White Russian";
        testQuiz4.AnswerList[2] = "Vodka Sunrise";
        testQuiz4.AnswerList[3] = "Red Russian";
        QuizList.Add(testQuiz4);

        // 5
        Quiz testQuiz5 = new Quiz();
        testQuiz5.QuizContent = "Under IHF rules, how many players make up a handball team?";
        testQuiz5.AnswerList[0] = "7";
        testQuiz5.AnswerList[1] = "9";
        testQuiz5.AnswerList[2] = "8";
        testQuiz5.AnswerList[3] = "6";
        QuizList.Add(testQuiz5);

        // 6
        Quiz testQuiz6 = new Quiz();
        testQuiz6.QuizContent = "A common culinary term in the English language, what is the Spanish word for sauce?";
        testQuiz6.AnswerList[0] = "Salsa";
        testQuiz6.AnswerList[1] = "Soy sauce";
        testQuiz6.AnswerList[2] = "ketchup";
        testQuiz6.AnswerList[3] = "Tabasco";
        QuizList.Add(testQuiz6);

        // 7
        Quiz testQuiz7 = new Quiz();
        testQuiz7.QuizContent = "What name is given to the branch of zoology that concerns the study of birds?";
        testQuiz7.AnswerList[0] = "Ornithology";
        testQuiz7.AnswerList[1] = "Volcanology";
        testQuiz7.AnswerList[2] = "Technology";
        testQuiz7.AnswerList[3] = "Seismology";
        QuizList.Add(testQuiz7);

        // 8
        Quiz testQuiz8 = new Quiz();
        testQuiz8.QuizContent = "What is the largest number of five digits?";
        testQuiz8.AnswerList[0] = "99999";
        testQuiz8.AnswerList[1] = "9999";
        testQuiz8.AnswerList[2] = "999999";
        testQuiz8.AnswerList[3] = "999";
        QuizList.Add(testQuiz8);

        // 9
        Quiz testQuiz9 = new Quiz();
        testQuiz9.QuizContent = "What colour to do you get when you mix red and white?";
        testQuiz9.AnswerList[0] = "Pink";
        testQuiz9.AnswerList[1] = "Yellow";
        testQuiz9.AnswerList[2] = "Brown";
        testQuiz9.AnswerList[3] = "Gold";
        QuizList.Add(testQuiz9);

        // 10
        Quiz testQuiz10 = new Quiz();
        testQuiz10.QuizContent = "According to the Bible, who was the first murderer?";
        testQuiz10.AnswerList[0] = "Cain";
        testQuiz10.AnswerList[1] = "Abel";
        testQuiz10.AnswerList[2] = "Noah";
        testQuiz10.AnswerList[3] = "Judas";
        QuizList.Add(testQuiz10);
    }


    /// <summary>
    /// 상단에 몇개 고르는지 나타내주는 거임
    /// </summary>
    public void SetTakeCount()
    {
        // Splits TakeCount into two digit labels, e.g. 7 → "0","7" and 10 → "1","0". Valid for 0
        // to 99.
        int FirstCount = TakeCount / 10;
        int SecondCount = TakeCount % 10;

        TakeCountList[0].text = FirstCount.ToString();
        TakeCountList[1].text = SecondCount.ToString();
    }

    /// <summary>
    /// 시작 오브젝트
    /// </summary>
    public void ShowStartAnimation()
    {
        // 시작 텍스트 보여주기
        Sequence Asq = DOTween.Sequence();
        Asq.Append(Start_Object.rectTransform().DOAnchorPosX(0, 0.3f));
        // Tweening to the position it already holds acts as a 1 s pause before it slides out to
        // the left.
        Asq.Append(Start_Object.rectTransform().DOAnchorPosX(0, 1.0f));
        Asq.Append(Start_Object.rectTransform().DOAnchorPosX(-650, 0.3f)).AppendCallback(AfterStartAnimation);
    }

    public void AfterStartAnimation()
    {
        Invoke("ShowNextQuiz", 0.5f);
        // Put back at x = 650 so the next start, after RetryButton, slides in from the right
        // again.
        Start_Object.anchoredPosition(new Vector2(650, 0)); // 생성한 곳으로 다시 위치 이동 시키기
    }

    /// <summary>
    /// 문제와 보기 보여주는 함수
    /// </summary>
    public void ShowQuiz()
    {
        // ShowNextQuiz has already incremented TakeCount, so it runs 1 to 10 here and TempIndex
        // runs 0 to 9. QuizList needs at least ten entries.
        int TempIndex = TakeCount - 1;
        QuizText.text = QuizList[TempIndex].QuizContent;

        // Integer Random.Range excludes the max, so the correct answer lands on button 0 to 3. The
        // other buttons take AnswerList[1..3] in button order, which relies on exactly four
        // buttons.
        int RandomIndex = UnityEngine.Random.Range(0, 4);
        int CorrectAnswerIndex = RandomIndex + 1;
        masterAgent.Log("정답은 : " + CorrectAnswerIndex + "번째");

        ExampleList[RandomIndex].GetComponentInChildren<Text>().text = QuizList[TempIndex].AnswerList[0];
        // RemoveAllListeners only drops listeners added from code; persistent listeners set in the
        // Inspector stay.
        ExampleList[RandomIndex].GetComponent<Button>().onClick.RemoveAllListeners();

        int TempAnswerListIndex = 1;
        for (int i = 0; i < ExampleList.Length; i++)
        {
            if (i == RandomIndex) { continue; }

            ExampleList[i].GetComponentInChildren<Text>().text = QuizList[TempIndex].AnswerList[TempAnswerListIndex];
            TempAnswerListIndex++;
            ExampleList[i].GetComponent<Button>().onClick.RemoveAllListeners();
        }

        AllButtonActive();
        // Set last, after the buttons are interactable, because Update starts the countdown as
        // soon as the state is PLAY.
        GameState = STATE.PLAY;
    }

    /// <summary>
    /// 답안을 선택시 O 또는 X 패널 애니메이션 활성화
    /// </summary>
    /// <param name="button"></param>
    public void ShowOX(GameObject button = null)
    {
        // Buttons are disabled and the state leaves PLAY before scoring. Update then stops the
        // countdown and cannot fire a second, timed-out ShowOX for the same quiz.
        AllButtonInActive();
        GameState = STATE.IDLE;

        string tag = string.Empty;
        if (button != null)
        {
            button.GetComponent<Image>().sprite = YellowButtonSprite;
            // Correctness is decided by text. The clicked button's "Answer_Text" child must equal
            // AnswerList[0], so two identical answer strings would both count as correct.
            tag = button.transform.FindChild("Answer_Text").GetComponent<Text>().text == QuizList[TakeCount - 1].AnswerList[0] ? "O" : "X";
        }
        else
        {
            tag = "X";
        }

        switch (tag)
        {
            case "O": // 푼 시간 만큼의 점수 획득 가능
                // The O mark appears after 0.5 s. Meanwhile, points and span time are taken from
                // the time still on the slider, which is reset only in ShowNextQuiz.
                Invoke("ActiveO", 0.5f);

                // 포인트 계산해서 넣어주기
                TotalQuizPoint += CalculatePoint(QuizTimeSlider.value);
                SetStarPoint();

                // Example: answering with 8.5 s left adds 10 − 8.5 = 1.5 s.
                TotalSpanTime += (QuizMaxTime - QuizTimeSlider.value);
                TotalScore += 1;

                break;
            case "X":
                Invoke("ActiveX", 0.5f);
                if (button != null)
                {
                    TotalSpanTime += (QuizMaxTime - QuizTimeSlider.value);
                }
                else
                {
                    // A timeout charges the full QuizMaxTime of 10 s and earns no points.
                    TotalSpanTime += (QuizMaxTime); // 시간제한이 끝나서 틀린 경우
                }

                break;
        }
    }

    /// <summary>
    /// O를 보여주는 함수
    /// </summary>
    public void ActiveO()
    {
        O_Object.SetActive(true);
        O_Object.rectTransform().DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic)
            .OnComplete(() => { Invoke("InActiveO", 0.3f); });
    }

    /// <summary>
    /// X를 보여주는 함수
    /// </summary>
    public void ActiveX()
    {
        X_Object.SetActive(true);
        X_Object.rectTransform().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic)
           .OnComplete(() => { Invoke("InActiveX", 0.2f); });
    }

    /// <summary>
    /// O를 비활성화 시키는 함수
    /// </summary>
    public void InActiveO()
    {
        O_Object.SetActive(false);
        // Scale back to zero so the next ActiveO grows from nothing.
        O_Object.localScale(Vector3.zero);
        // Each answer takes 0.5 + 0.2 + 0.3 + 0.3 = 1.3 s before the next quiz; the X path adds up
        // to the same.
        Invoke("ShowNextQuiz", 0.3f);
    }


    /// <summary>
    /// X를 불활성화 시키는 함수
    /// </summary>
    public void InActiveX()
    {
        X_Object.SetActive(false);
        // Same reset as for the O mark.
        X_Object.localScale(Vector3.zero);
        Invoke("ShowNextQuiz", 0.3f);
    }

    /// <summary>
    /// 버튼 스프라이트를 파란색으로 되돌리는 함수
    /// </summary>
    public void AllButtonBlueSprite()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponent<Image>().sprite = BlueButtonSprite;
        }
    }

    /// <summary>
    /// 버튼 전부 비활성화시키기 위한 함수
    /// </summary>
    public void AllButtonInActive()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// 버튼 전부 활성화시키기 위한 함수
    /// </summary>
    public void AllButtonActive()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// 다음 퀴즈 보여주기
    /// </summary>
    public void ShowNextQuiz()
    {
        // 기존에 쓰던 애니메이션 활성화 되어 있는 별이나 문제 리셋  
        QuizText.text = string.Empty;
        // Undo the yellow highlight that ShowOX puts on the chosen button.
        AllButtonBlueSprite();

        // 횟수 1개 증가
        TakeCount++;

        // 만약 게임 목표 수(10개)를 달성했다면 게임종료 Game Result 팝업 보여줘야 함.
        if (TakeCount > 10)
        {
            // After the tenth quiz TakeCount becomes 11. GAMEOVER keeps Update from counting down
            // while the result popup is pending. The ten-quiz count is also written into the "/10"
            // on the result screen.
            GameState = STATE.GAMEOVER;
            Invoke("SetResultPopup", 0.3f);
        }
        else
        {
            ShowQuiz();
            SetTakeCount();
            // Runs in the same frame as ShowQuiz setting PLAY, so Update never counts down from
            // the previous quiz's leftover time.
            QuizTimeSlider.value = QuizMaxTime;
        }
    }

    /// <summary>
    /// 별 포인트 획득
    /// </summary>
    public void SetStarPoint()
    {
        PointText.text = Com.Selreria.Game.Support.Helper.FormatComma(TotalQuizPoint);
        PointSlider.value = TotalQuizPoint;
    }

    /// <summary>
    /// 남은 시간으로 획득 포인트 계산
    /// </summary>
    /// <param name="time">남은 시간</param>
    /// <returns>획득 포인트</returns>
    public int CalculatePoint(float time)
    {
        float score = 0.0f;
        // Piecewise linear in remaining seconds and continuous at each boundary: 10 → 100, 9 → 95,
        // 8 → 80, 6 → 40, 4 → 20, 0 → 0. Times outside 0 to 10 score 0. Example: 8.5 s left gives
        // 15 × 8.5 − 40 = 87.5, which Math.Round rounds to 88.
        if (9.0f <= time && time <= 10.0f) { score = (5.0f * time) + 50; }
        else if (8.0f <= time && time < 9.0f) { score = (15.0f * time) - 40; }
        else if (6.0f <= time && time < 8.0f) { score = (20.0f * time) - 80; }
        else if (4.0f <= time && time < 6.0f) { score = (10.0f * time) - 20; }
        else if (0.0f <= time && time < 4.0f) { score = (5.0f * time) - 0; }

        return (int)Math.Round(score);
    }

    /// <summary>
    /// 설정 팝업 하기
    /// </summary>
    public void OpenSettingPopup()
    {
        SettingPopup.SetActive(true);
    }

    /// <summary>
    /// 설정 팝업 닫기
    /// </summary>
    public void CloseSettingPopup()
    {
        SettingPopup.SetActive(false);
    }

    /// <summary>
    /// 결과 팝업 세팅
    /// </summary>
    public void SetResultPopup()
    {
        SetStarIcon();
        PointScoreText.text = Com.Selreria.Game.Support.Helper.FormatComma(TotalQuizPoint);
        SpanTimeText.text = string.Format("{0:f1}", TotalSpanTime) + "<color=#00f6ff> sec</color>";
        ScoreText.text = TotalScore + "<color=#00f6ff>/10</color>";
        // Exp is 10 % and gold 50 % of total points, rounded half to even. For example, 455 points
        // give 45.5 → 46 exp and 227.5 → 228 gold.
        ExpText.text = Com.Selreria.Game.Support.Helper.FormatComma(Math.Round(TotalQuizPoint * 0.1));
        GoldText.text = Com.Selreria.Game.Support.Helper.FormatComma(Math.Round(TotalQuizPoint * 0.5));

        // Scaled to zero before the panel is shown so DOScale grows it from nothing.
        ResultMainPanel.localScale(Vector3.zero);
        ResultPanel.SetActive(true);
        ResultMainPanel.rectTransform().DOScale(Vector3.one, 0.2f);
    }

    /// <summary>
    /// 별 아이콘 활용
    /// </summary>
    public void SetStarIcon()
    {
        int TempIndex = ResultStarCount();
        for (int i = 0; i < StarSpriteList.Length; i++)
        {
            StarSpriteList[i].sprite = OffStar;
        }

        // ResultStarCount returns at most 3, so StarSpriteList needs at least three images.
        for (int i = 0; i < TempIndex; i++)
        {
            StarSpriteList[i].sprite = OnStar;
        }
    }

    /// <summary>
    /// 나타낼 별 갯수
    /// </summary>
    /// <returns></returns>
    public int ResultStarCount()
    {
        int Count = 0;
        // Thresholds on total points: below 50 no star, 50–199 one, 200–499 two, 500 or more
        // three.
        if (50 <= TotalQuizPoint && TotalQuizPoint < 200) { Count = 1; }
        else if (200 <= TotalQuizPoint && TotalQuizPoint < 500) { Count = 2; }
        else if (500 <= TotalQuizPoint) { Count = 3; }

        return Count;
    }

    /// <summary>
    /// 다시하기
    /// </summary>
    public void RetryButton()
    {
        // Init resets the counters and TakeCount and restarts the start animation. QuizList is not
        // rebuilt, so the quizzes come in the same order.
        Init();
        ResultPanel.SetActive(false);
    }

    /// <summary>
    /// 닫기
    /// </summary>
    public void CloseButton()
    {
        SceneManager.LoadScene("Lobby");
    }

    /// <summary>
    /// Quiz Class
    /// </summary>
    public class Quiz
    {
        public string QuizContent;
        public string[] AnswerList;

        public Quiz()
        {
            QuizContent = string.Empty;
            // Four slots, one per answer button.
            AnswerList = new string[4];
        }
    }
}
