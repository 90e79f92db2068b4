/*
 * Drives a ranking popup with two modes held in mode, 0 for weekly and 1 for event, which also
 * index the per-mode scroll views, scroll bars and sprites. Each time the popup is enabled it
 * hides the lists, parks the view off-screen and calls Request_RankingStageList, which sends two
 * GET requests. The first request fills the start count and start button and starts the countdown
 * coroutine. The second shows the last-result popup, puts the player's own entry in the header
 * prefab and loads up to 100 other entries into the infinity scroll. When the countdown reaches
 * zero, ResetListTimerCheck calls Request_RankingStageList again. RankingStartButtonClick spends
 * one start and loads the game scene.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingListPopup : MonoBehaviour
{
    /// <summary>
    /// Taken from the MasterAgent singleton in Awake and used for every HTTP request, so nothing
    /// may send before Awake has run.
    /// </summary>
    MasterAgent Master;
    public PopupManager Popup;

    public RectTransform ViewRect;                          //가로 스크롤

    public Text ListTimerText, ListColonText;               //남은 시간
    public GameObject ListColonObject;                      //:의 알파값을 조절

    public GameObject WeeklyPagePanel;                      //주간 랭킹 페이지 
    public RankingListPrefab WeeklyMyRankingPrefab;
    public GameObject EventPagePanel;                       //이벤트 랭킹 페이지
    public RankingListPrefab EventMyRankingPrefab;

    public Text WeeklyLobbyText, EventLobbyText;            //"개인 기록만이 기록되는 게임 방식 입니다"

    public Text EventBottomText;                            //"이벤트 기간 내 게임 이력으로 결정 됩니다"
    public Text EventInfoText;                              //"이벤트 정보" 텍스트
    public Text EventInfoBottomText;                        //"더 자세한 정보..." 텍스트
    public Image EventInfoImage;                            //이미지만 있는 경우 이미지를 나타냄

    public Text StartCountText;                             //핸트 몇개인지 게임시작 횟수
    public ButtonPress StartButton;                         //게임을 시작하는 버튼

    /// <summary>
    /// Indexed by mode; ShadowShowCheck checks the array length before using it, while
    /// verticleScroll is indexed without a check.
    /// </summary>
    public GameObject[] ListScrollBars;                     //스크롤바
    public OneP.InfinityScrollView.InfinityScrollView[] verticleScroll;

    public GameObject ShadowObject;                         //음영 활성/비활성 기준 오브젝트

    public RankingPopup Ranking_Popup;

    public LatestRankPopup LatestRank_Popup;

    /// <summary>
    /// Holds the ranks without the player's own entry, at most 100 items; its Count is handed to
    /// the scroll as its item total.
    /// </summary>
    [HideInInspector] public List<Ranking> ContentList;

    /// <summary>
    /// 0 selects the weekly page and endpoint. In the request code 1 selects the event page, and
    /// any other non-zero value also shows the event page and uses the "Event" endpoint.
    /// </summary>
    [HideInInspector] public int mode = 0;

    /// <summary>
    /// Set to 1/(Count-1) once a list arrives and reset to 0 at each request, so ShadowShowCheck
    /// does nothing while a load is pending.
    /// </summary>
    float ListHeight;
    /// <summary>
    /// A far-left anchored position that keeps the scroll view out of sight until a list has been
    /// received, when it is put back at zero.
    /// </summary>
    Vector2 InitVec = new Vector2(-10000f, 0);

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Later callbacks use Master, so it must be cached before any request is made.
        Master = MasterAgent.Instance;
        WeeklyLobbyText.text = ScriptLocalization.Get("rankgame.weeklyLobby");
        EventLobbyText.text = ScriptLocalization.Get("rankgame.eventLobby");
        EventBottomText.text = ScriptLocalization.Get("rankgame.eventBottom");
        EventInfoText.text = ScriptLocalization.Get("rankgame.eventInfo");
        EventInfoBottomText.text = ScriptLocalization.Get("rankgame.eventInfoBottom");
    }

    //랭킹 팝업이 열리면 주간 랭킹 리스트 정보를 받아옴
    void OnEnable()
    {
        // Every scroll is deactivated so the list callback sees it as inactive and runs Setup with
        // a fresh scroll position.
        for (int i = 0; i < verticleScroll.Length; i++)
            verticleScroll[i].gameObject.SetActive(false);
        ViewRect.anchoredPosition = InitVec;
        // Running the lookups again on every enable gives these labels the localization that is
        // current when the popup opens.
        WeeklyLobbyText.text = ScriptLocalization.Get("rankgame.weeklyLobby");
        EventLobbyText.text = ScriptLocalization.Get("rankgame.eventLobby");
        EventBottomText.text = ScriptLocalization.Get("rankgame.eventBottom");
        EventInfoText.text = ScriptLocalization.Get("rankgame.eventInfo");
        EventInfoBottomText.text = ScriptLocalization.Get("rankgame.eventInfoBottom");
        Request_RankingStageList();
    }

    //랭킹 리스트 정보를 받아오는 곳
    void Request_RankingStageList()
    {
        // Passes the chosen mode to RankingPopup before the requests go out.
        Ranking_Popup.selectMode = mode;
        ListHeight = 0;
        ShadowObject.SetActive(false);
        WeeklyPagePanel.SetActive(mode == 0);
        EventPagePanel.SetActive(!(mode == 0));
        // Captured by the first callback, which stores the chosen mode's end value in it for the
        // timer check.
        long RemainDate = 0;

        // The first request covers only the remaining play count and the end time; the ranked list
        // comes from the second request below.
        Master.HttpGetSend<RES_RankingStageList>("eventRankingGame/" + UserInfo.userId,
            (RES_RankingStageList res, int code) =>
            {
                if (code.Equals(200))
                {
                    // The remain values are read as milliseconds since the Unix epoch and divided
                    // by 1000 to get seconds. The same 9 hours are added here and to UtcNow below,
                    // so they cancel in the difference.
                    DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    if (mode.Equals(0))
                    {
                        StartCountText.text = res.weeklyCount.ToString();
                        StartButton.SetButton(res.weeklyCount > 0);
                        dtDateTime = dtDateTime.AddSeconds(res.weeklyRemainDate / 1000).AddHours(9);
                        RemainDate = res.weeklyRemainDate;
                    }
                    else if (mode.Equals(1))
                    {
                        StartCountText.text = res.eventCount.ToString();
                        StartButton.SetButton(res.eventCount > 0);
                        dtDateTime = dtDateTime.AddSeconds(res.eventRemainDate / 1000).AddHours(9);
                        RemainDate = res.eventRemainDate;
                    }

                    // Stopping by name before the restart keeps only one countdown running when
                    // the list is requested again.
                    StopCoroutine("ResetListTimerCheck");

                    TimeSpan ts = dtDateTime - DateTime.UtcNow.AddHours(9);
                    // The cast drops the fraction, so 0.7 seconds left becomes 0 and is treated as
                    // already over.
                    double lastTime = (long)(ts.TotalSeconds);

                    if (lastTime > 0 && RemainDate > 0)
                    {
                        // Passes the raw millisecond end value; the coroutine redoes the same
                        // epoch conversion itself.
                        StartCoroutine("ResetListTimerCheck", RemainDate);
                    }
                    else
                    {
                        // The period is over or no end time came back, so the count is forced to
                        // 0. The button is then disabled and the timer shows the "date over" text
                        // without a colon.
                        if (mode.Equals(0))
                        {
                            res.weeklyCount = 0;
                            StartCountText.text = res.weeklyCount.ToString();
                            StartButton.SetButton(res.weeklyCount > 0);
                            ListTimerText.text = ScriptLocalization.Get("rank.weeklyDateOver");
                            ListColonText.text = string.Empty;
                        }
                        else if (mode.Equals(1))
                        {
                            res.eventCount = 0;
                            StartCountText.text = res.eventCount.ToString();
                            StartButton.SetButton(res.eventCount > 0);
                            ListTimerText.text = ScriptLocalization.Get("rank.eventDateOver");
                            ListColonText.text = string.Empty;
                        }
                    }
                }
            });

        Master.HttpGetSend<RES_RankingStageRankList>("eventRankingGame/" + UserInfo.userId + "/" + (mode.Equals(0) ? "Weekly" : "Event"),
            (RES_RankingStageRankList res, int code) =>
            {
                if (code == 200)
                {
                    if (res.result.Equals("OK"))
                    {
                        // An empty or null URL hides the event info image instead of loading it.
                        if (!string.IsNullOrEmpty(res.eventRewardUrl))
                        {
                            StartCoroutine(Helper.WebImageLoad(res.eventRewardUrl, EventInfoImage));
                        }
                        EventInfoImage.gameObject.SetActive(!string.IsNullOrEmpty(res.eventRewardUrl));
                        //랭킹 정보 전달함
                        if (res.isRemainNew)
                        {
                            LatestRank_Popup.WebRewardImage.enabled = !string.IsNullOrEmpty(res.beforeRewardUrl);
                            // The web image and the stock reward object are shown one at a time:
                            // the web image when a URL exists, the stock object when it does not.
                            LatestRank_Popup.RewardObject.SetActive(string.IsNullOrEmpty(res.beforeRewardUrl));
                            if (!string.IsNullOrEmpty(res.beforeRewardUrl))
                            {
                                StartCoroutine(Helper.WebImageLoad(res.beforeRewardUrl, LatestRank_Popup.WebRewardImage));
                            }

                            LatestRank_Popup.ModeImage.sprite = LatestRank_Popup.ModeSprite[mode];
                            LatestRank_Popup.UserNicknameText.text = res.userNickname;

                            // The medal, the digits and the "other" text are all cleared first, so
                            // only one of them is visible after the rank checks.
                            LatestRank_Popup.MedalImage.enabled = false;

                            SelreriaChain.Clear(LatestRank_Popup.numberContent);
                            LatestRank_Popup.OtherText.SetActive(false);

                            // Ranks 1–3 get a medal sprite at index rank-1. Ranks 4–100 are built
                            // from digit sprites, and any other rank, such as 0 or above 100,
                            // shows OtherText.
                            if (res.beforeRank > 0 && res.beforeRank < 4)
                            {
                                LatestRank_Popup.MedalImage.sprite = LatestRank_Popup.MedalSprites[res.beforeRank - 1];
                                LatestRank_Popup.MedalImage.enabled = true;
                            }
                            else if (res.beforeRank > 3 && res.beforeRank < 101)
                            {
                                NumberPrefab number;

                                // Only 100 gets a leading "1". Then (100/10)%10 = 0 and 100%10 =
                                // 0, giving the digits 1, 0, 0.
                                if (res.beforeRank.Equals(100))
                                {
                                    number = Instantiate(LatestRank_Popup.numberPrefab);
                                    SelreriaChain.SetParent(number.gameObject, LatestRank_Popup.numberContent, false);
                                    number.NumberImage.sprite = LatestRank_Popup.numberSprites[1];
                                    number.layout.preferredWidth = LatestRank_Popup.numberSprites[1].rect.width * 0.15019763f;
                                    number.layout.preferredHeight = LatestRank_Popup.numberSprites[1].rect.height * 0.15019763f;
                                }
                                // Adds a tens digit for ranks of 10 or more; for 57 this is
                                // 57/10%10 = 5, followed by 57%10 = 7 below. Ranks 4–9 get only
                                // the units digit.
                                if (res.beforeRank / 10 > 0)
                                {
                                    number = Instantiate(LatestRank_Popup.numberPrefab);
                                    SelreriaChain.SetParent(number.gameObject, LatestRank_Popup.numberContent, false);
                                    number.NumberImage.sprite = LatestRank_Popup.numberSprites[(res.beforeRank / 10) % 10];
                                    number.layout.preferredHeight = LatestRank_Popup.numberSprites[(res.beforeRank / 10) % 10].rect.height * 0.15019763f;
                                    number.layout.preferredWidth = LatestRank_Popup.numberSprites[(res.beforeRank / 10) % 10].rect.width * 0.15019763f;
                                }

                                // The units digit is always added, and each digit prefab is sized
                                // from its sprite's rect times the same factor.
                                number = Instantiate(LatestRank_Popup.numberPrefab);
                                SelreriaChain.SetParent(number.gameObject, LatestRank_Popup.numberContent, false);
                                number.NumberImage.sprite = LatestRank_Popup.numberSprites[res.beforeRank % 10];
                                number.layout.preferredHeight = LatestRank_Popup.numberSprites[res.beforeRank % 10].rect.height * 0.15019763f;
                                number.layout.preferredWidth = LatestRank_Popup.numberSprites[res.beforeRank % 10].rect.width * 0.15019763f;
                            }
                            else
                            {
                                LatestRank_Popup.OtherText.SetActive(true);
                            }

                            // Resets to the placeholder sprite and default transform before any
                            // character is applied, so an earlier user's character does not stay
                            // visible.
                            LatestRank_Popup.CharacterImage.sprite = LatestRank_Popup.NoImageSprite;
                            if (LatestRank_Popup.CharacterImageRect != null)
                            {
                                LatestRank_Popup.CharacterImageRect.localScale = Vector2.one * 0.3f;
                                LatestRank_Popup.CharacterImageRect.anchoredPosition = new Vector2(13f, -68f);
                            }

                            if (res.userCharacter != null && !string.IsNullOrEmpty(res.userCharacter.characterName))
                            {
                                Helper.LastRankingCharacterChange(LatestRank_Popup.CharacterImage, LatestRank_Popup.CharacterImageRect, res.userCharacter.characterName);
                            }

                            // Uses the server's grade and icon count only when it reports a level
                            // above zero; otherwise it falls back to the local user's values.
                            if (res.userLevel > 0)
                                LatestRank_Popup.Level_Prefab.SetLevel(res.userGrade, res.iconCount, false, false);
                            else
                                LatestRank_Popup.Level_Prefab.SetLevel(UserInfo.userGrade, UserInfo.iconCount, false, false);

                            // This overwrites the server nickname set earlier, so the popup shows
                            // the local user's nickname.
                            LatestRank_Popup.UserNicknameText.text = UserInfo.userNickname;

                            LatestRank_Popup.RewardImage.enabled = true;
                            // Gem, Gold and Vitamin map to RewardImages 0, 1 and 2; any other type
                            // hides the reward icon.
                            switch (res.beforeRewardType)
                            {
                                case "Gem":
                                    LatestRank_Popup.RewardImage.sprite = LatestRank_Popup.RewardImages[0];
                                    break;
                                case "Gold":
                                    LatestRank_Popup.RewardImage.sprite = LatestRank_Popup.RewardImages[1];
                                    break;
                                case "Vitamin":
                                    LatestRank_Popup.RewardImage.sprite = LatestRank_Popup.RewardImages[2];
                                    break;
                                default:
                                    LatestRank_Popup.RewardImage.enabled = false;
                                    break;
                            }

                            // Shows the reward amount with thousands separators only for a
                            // positive rank and a positive amount; otherwise it shows "-".
                            if (res.beforeRank > 0 && res.beforeRewardVale > 0)
                            {
                                LatestRank_Popup.RewardText.text = Helper.FormatComma(res.beforeRewardVale, 0);
                            }
                            else
                            {
                                LatestRank_Popup.RewardText.text = "-";
                            }

                            Popup.PopupOpen(LatestRank_Popup.gameObject, false);
                        }

                        //리스트가 비어 있으면 내 정보를 처음에 강제 추가
                        if (res.ranks.Count < 1)
                        {
                            // The placeholder entry uses rank 999 and -1 for clearQuiz and
                            // clearTime to stand for the player when the server has no record.
                            Ranking myRanking = new Ranking();
                            myRanking.rank = 999;
                            myRanking.userId = UserInfo.userId;
                            myRanking.userNickname = UserInfo.userNickname;
                            myRanking.userLevel = UserInfo.userLevel;
                            myRanking.userGrade = UserInfo.userGrade;
                            myRanking.iconCount = UserInfo.iconCount;
                            myRanking.userCharacter = UserInfo.userCharacter;
                            myRanking.clearQuiz = -1;
                            myRanking.clearTime = -1;

                            res.ranks.Insert(0, myRanking);
                        }

                        if (res.ranks.Count > 0)
                        {
                            //내 정보를 맨 첫번째 것으로 함(리스트 랭킹 정보가 내꺼가 아닌 경우)
                            if (res.ranks[0].userId != UserInfo.userId)
                            {
                                Ranking myRanking = new Ranking();
                                myRanking.rank = 999;
                                myRanking.userId = UserInfo.userId;
                                myRanking.userNickname = UserInfo.userNickname;
                                myRanking.userLevel = UserInfo.userLevel;
                                myRanking.userGrade = UserInfo.userGrade;
                                myRanking.iconCount = UserInfo.iconCount;
                                myRanking.userCharacter = UserInfo.userCharacter;
                                myRanking.clearQuiz = -1;
                                myRanking.clearTime = -1;

                                res.ranks.Insert(0, myRanking);
                            }

                            if (mode.Equals(0))
                            {
                                WeeklyMyRankingPrefab.ranking = res.ranks[0];
                                WeeklyMyRankingPrefab.PrefabInit();        //내 정보 UI 갱신
                            }
                            else if (mode.Equals(1))
                            {
                                EventMyRankingPrefab.ranking = res.ranks[0];
                                EventMyRankingPrefab.PrefabInit();        //내 정보 UI 갱신
                            }

                            // ContentList shares the response's list. Dropping index 0 leaves only
                            // the other players; for 102 entries this gives 101, which is then cut
                            // to 100.
                            ContentList = res.ranks;
                            ContentList.RemoveRange(0, 1);
                            if(ContentList.Count > 100)
                            {
                                ContentList.RemoveRange(100, ContentList.Count - 100);
                            }

                            verticleScroll[mode].totalNumberItem = ContentList.Count;
                            // When the scroll is already active, as on a refresh started by the
                            // timer, only the item total is updated and Setup is not called again.
                            if (!verticleScroll[mode].gameObject.activeInHierarchy)
                            {
                                // A normalized position of 1 is the top of the list, so a new list
                                // starts scrolled to the top.
                                verticleScroll[mode].scrollRect.verticalNormalizedPosition = 1f;
                                verticleScroll[mode].gameObject.SetActive(verticleScroll[mode].totalNumberItem > 0);

                                if (verticleScroll[mode].totalNumberItem > 0)
                                    verticleScroll[mode].Setup(ContentList.Count);
                            }

                            // For 11 items ListHeight is 0.1, the normalized distance of one item
                            // step from the bottom. For a single item the divisor is 0, and for
                            // zero items the value is negative, which ShadowShowCheck ignores.
                            ListHeight = 1f / (ContentList.Count - 1);

                            ShadowShowCheck();

                            ViewRect.anchoredPosition = Vector2.zero;
                        }
                    }
                    else if (res.result.Equals("NOT_FOUND_RANKING"))
                    {
                        if (mode.Equals(0))
                        {
                            Popup.CustomPopupOpen(ScriptLocalization.Get("rank.weeklyDateOver"), true);
                        }
                        else
                        {
                            Popup.CustomPopupOpen(ScriptLocalization.Get("rank.eventDateOver"), true);
                        }
                    }
                    else
                    {
                        Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                    }
                }
                else
                {
                    Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);
                }
            });
    }

    /// <summary>
    /// The parameter is an absolute end time in epoch milliseconds, not a duration. The coroutine
    /// counts down to it one frame at a time and then asks for the list again.
    /// </summary>
    public IEnumerator ResetListTimerCheck(double remainDate)
    {
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(remainDate / 1000).AddHours(9);

        TimeSpan ts = dtDateTime - DateTime.UtcNow.AddHours(9);
        double lastTime = ts.TotalSeconds;

        // Starting at -1 makes the first loop pass redraw the text, since a real minute value is
        // never -1.
        int min = -1;

        int hour = (int)lastTime / 3600;
        int day = hour / 24;


        StopCoroutine("ColonListEffect");
        StartCoroutine("ColonListEffect");

        while (lastTime > 0)
        {
            // Subtracts the frame time rather than reading the clock again, so the countdown
            // follows Unity's scaled time.
            lastTime -= Time.deltaTime;

            // Redraws only when the minute changes. For 90061 seconds, hour = 25, day = 1, hour%24
            // = 1 and min = 1501%60 = 1, which shows "1Day 01   01 left".
            if (!min.Equals(((int)lastTime / 60) % 60))
            {
                min = ((int)lastTime / 60) % 60;
                hour = (int)lastTime / 3600;
                day = hour / 24;

                if (day > 0)
                {
                    hour = hour % 24;
                    ListTimerText.text = string.Format("{0}Day <color=#FFFFFF>{1:D2}   {2:D2} left</color>", day, hour, min);
                    // ListColonText holds the same string with a white colon where ListTimerText
                    // has spaces.
                    ListColonText.text = string.Format("{0}Day {1:D2} <color=#FFFFFFFF>:</color> {2:D2} left", day, hour, min);
                }
                else
                {
                    ListTimerText.text = "<color=#ffffff>" + hour.ToString("D2") + "   " + min.ToString("D2") + " left</color>";
                    ListColonText.text = hour.ToString("D2") + " <color=#FFFFFFFF>:</color> " + min.ToString("D2") + " left";
                }
            }
            yield return 0;
        }

        // When time runs out, the colon stops blinking and the page is reloaded, and that reload
        // shows the "date over" state.
        StopCoroutine("ColonListEffect");
        Request_RankingStageList();
    }

    IEnumerator ColonListEffect()
    {
        // Creating the wait object once lets every half-second pause reuse it. The colon object is
        // hidden and shown in turn, and this loop runs until it is stopped by name.
        var waitSecond = new WaitForSeconds(0.5f);
        while (true)
        {
            ListColonObject.SetActive(false);
            yield return waitSecond;
            ListColonObject.SetActive(true);
            yield return waitSecond;
        }
    }
    
    public void RankingStartButtonClick()
    {
        // Disabled before sending so a second tap cannot send another request. It is enabled again
        // only on an "OK" result with starts left, so it stays off for NotEnoughCount and non-200
        // replies.
        StartButton.SetButton(false);
        string rankMode = mode == 0 ? "Weekly" : "Event";
        Master.HttpGetSend<RES_RankingStageIn>("eventRankingGame/in/" + UserInfo.userId + "/" + rankMode,
            (RES_RankingStageIn res, int code) =>
            {
                if (code == 200)
                {
                    if (res.result.Equals("OK"))
                    {
                        // Decrements the count parsed from the displayed text instead of asking
                        // the server again; for "3" the button stays enabled with "2".
                        int count = Helper.ToInt(StartCountText.text) - 1;
                        StartCountText.text = count.ToString();
                        StartButton.SetButton(count > 0);

                        if (mode.Equals(0))
                        {
                            StartCoroutine(Helper.GoToMoveScene("RankingGame", true));
                        }
                        else
                        {
                            StartCoroutine(Helper.GoToMoveScene("EventGame", true));
                        }
                    }
                    else if (res.result.Equals("NotEnoughCount"))
                    {
                        Popup.CustomPopupOpen(ScriptLocalization.Get("rankgame.notEnoughCount"), false);
                    }
                }
            });
    }

    public void ShadowShowCheck()
    {
        // Skips the check while ListHeight is 0 (a load is pending) or negative (an empty list),
        // and when the scroll bar for this mode is missing or inactive.
        if (mode > -1 && ListHeight > 0)
        {
            if (ListScrollBars.Length > mode && ListScrollBars[mode].activeSelf)
            {
                ShadowObject.SetActive(verticleScroll[mode].scrollRect.verticalNormalizedPosition > ListHeight); //리스트 길이에 상관없이 맨 밑에 스크롤하면 이미지 사라짐
            }
        }
    }
}
