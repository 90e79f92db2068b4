/*
 * Shows the result of a single-player stage and animates it. SetResultPopup clears the panel
 * through InitResultPopup, fills it from the server response, and queues a DOTween sequence: the
 * panel scales in, the earned stars appear, and the three ranking rows slide in. It also arms the
 * score and experience counters, which FixedUpdate advances every physics step through shared
 * flags. When the score count finishes, per-reward coroutines count up the gold and experience
 * texts. The buttons cancel the agent's pending move to the login scene, then either load the
 * Lobby or send a retry request; the rewarded-ad path spends an ad retry on the server before
 * retrying.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using I2.Loc;
using System.Collections.Generic;

public class SingleResultPopup : MonoBehaviour
{
    private MasterAgent          masterAgent;
    private SingleGameAgent      gameAgent;

    /// <summary>
    /// Server response kept from SetResultPopup so FixedUpdate can read the reward totals once the
    /// score count ends.
    /// </summary>
    private RES_SingleResult    data;

    public GameObject           CompleteBG;
    public GameObject           FailBG;
    public GameObject           ResultMainPanel;   //Image

    public Text                 PointScoreText;
    public Text                 SpanTimeText;
    public Text                 ScoreText;
    public Text                 ExpText;
    public Text                 GoldText;
    public Text                 X2ItemText;
    public Text                 ExpCharacter;
    public Text                 GoldCharacter;
    public Text                 TitleText;

    public GameObject           NextButton;
    public GameObject           NextButton_OFF;
    public Image[]              StarSpriteList;
    public Sprite               OnStar;
    public Sprite               OffStar;

    public GameObject[]         StarEffectList;

    public Slider               LevelSlider;
    public LevelPrefab          UserLevelPrefab;
    public Text                 SliderLevelText;
    public Text                 VitaminCountText;

    public GameObject[]         RankingList;

    public GameObject           LevelUpPopup;
    public LevelPrefab          LevelUserLevelPrefab;

    public GameObject           BackLight;

    public GameObject           BackStars;

    public GameObject           RetryButtonObject;

    public GameObject           AD_RetryButtonON;
    public GameObject           AD_RetryButtonOFF;
    public Text                 AD_RetryCount;

    public GameObject           StarParticle;

    public GameObject           Combo;

    //랭킹 변경
    bool                        isPass = false;
    public ChangeRankingPopup   changeRankingPopup;
    /// <summary>
    /// User ids passed to ChangeRankingPopup.ShowPopup; replaced by the response's list and cleared
    /// on every init.
    /// </summary>
    List<long>                  passUserId = new List<long>();

    //SCORE
    bool            isPointAnimation = false;
    long            score;
    long            targetPoint;

    //LEVEL
    bool            isLevelAnimation = false;
    bool            isLevelUpAnimation = false;
    bool            isLevelUp = false;
    long            maxUserExp;
    long            prevMaxUserExp;
    int             targetExp;

    //TOTAL
    long            totalExp;
    long            totalGold;

    //VIP
    int             X2Item;
    int             characterExp;
    long            characterGold;

    //REPORT
    float       scoreValue;

    /// <summary>
    /// Ad retry buttons are hidden on the Windows and macOS standalone players.
    /// </summary>
    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
        gameAgent = SingleGameAgent.Instance;

        if (Application.platform==RuntimePlatform.WindowsPlayer || Application.platform==RuntimePlatform.OSXPlayer)  //windows or mac
        {
            AD_RetryButtonON.SetActive(false);
            AD_RetryButtonOFF.SetActive(false);
        }
    }

    /// <summary>
    /// Drives both counters here rather than with tweens, so each step reads the current flags and
    /// values.
    /// </summary>
    void FixedUpdate()
    {
        if (isPointAnimation == true)
        {
            // Reaching the target ends the score count and starts the five reward count-ups at the
            // same time.
            if (score >= targetPoint)
            {
                PointScoreText.text = targetPoint.FormatComma();
                isPointAnimation = false;

                StartCoroutine(TextAnimation(GoldText, totalGold, data.goldTotal));
                StartCoroutine(TextAnimation(ExpText, totalExp, data.totalExp));
                StartCoroutine(TextAnimation(X2ItemText, X2Item, data.expX2Item));
                StartCoroutine(TextAnimation(ExpCharacter, characterExp, data.expCharacter));
                StartCoroutine(TextAnimation(GoldCharacter, characterGold, data.goldCharacter));
            }
            else
            {
                // In FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the
                // score rises by 40 per step; the cast to long drops any fraction.
                scoreValue = Time.deltaTime * 2000f;
                // Clamped so the last step lands exactly on the target: at score 980 and target
                // 1000 the step becomes 20, and the next call takes the finishing branch.
                if (score + scoreValue >= targetPoint) { scoreValue = targetPoint - score; }
                score += (long)scoreValue;
                PointScoreText.text = score.FormatComma();
            }
        }

        if (isLevelAnimation == true)
        {
            //Level Up
            if (isLevelUpAnimation == true)
            {
                LevelSlider.value += (long)(Time.deltaTime * 150f);
                // When the bar is full it restarts at 0 with the new level's maximum, and the
                // plain phase then counts toward targetExp. Example: old exp 450 with
                // prevMaxUserExp 500 fills to 500, resets to 0/maxUserExp, then climbs to
                // targetExp.
                if ((int)LevelSlider.value >= (int)LevelSlider.maxValue)
                {
                    LevelSlider.value = 0;
                    LevelSlider.maxValue = maxUserExp;
                    UserLevelPrefab.SetLevel(true, true);
                    SliderLevelText.text = "0/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
                    isLevelUpAnimation = false;
                }
                else
                {
                    LevelSlider.value += (long)(Time.deltaTime * 150f);
                    SliderLevelText.text = ((int)LevelSlider.value).FormatComma() + "/<color=#ffffff>" + prevMaxUserExp.FormatComma() + "</color>";
                }
            }
            else
            {
                // Compares the integer part of the slider value, so a fractional overshoot still
                // counts as reached.
                if ((int)LevelSlider.value >= targetExp)
                {
                    SliderLevelText.text = targetExp.FormatComma() + "/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
                    isLevelAnimation = false;

                    // The level-up popup appears only after the bar settles; a deferred ranking
                    // change is then shown with a 3 second delay.
                    if (isLevelUp == true)
                    {
                        LevelUpPopup.SetActive(true);
                        if (isPass == true)
                        {
                            changeRankingPopup.ShowPopup(data.passList, passUserId, 3f);
                        }
                    }
                }
                else
                {
                    // Advances about 3 units per 0.02 s step; casting each increment to long drops
                    // its fraction.
                    LevelSlider.value += (long)(Time.deltaTime * 150f);
                    SliderLevelText.text = ((int)LevelSlider.value).FormatComma() + "/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
                }
            }
        }
    }

    /// <summary>
    /// Counts the text up by 1 every 0.03 s until it reaches targetValue, so a reward of 100 takes
    /// about 3 seconds. If the start is already at or above the target, the target is written at
    /// once.
    /// </summary>
    IEnumerator TextAnimation(Text text, long currentValue, long targetValue)
    {
        while (true)
        {
            if (currentValue >= targetValue)
            {
                text.text = targetValue.FormatComma();
                yield break;
            }

            currentValue += 1;
            text.text = currentValue.FormatComma();

            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Resets every text, star, flag and row so a repeated call does not show values from the
    /// previous result.
    /// </summary>
    void InitResultPopup()
    {
        CompleteBG.SetActive(false);
        FailBG.SetActive(false);
        NextButton.SetActive(false);
        NextButton_OFF.SetActive(false);
        PointScoreText.text = string.Empty;
        SpanTimeText.text = string.Empty;
        ScoreText.text = string.Empty;
        ExpText.text = string.Empty;
        GoldText.text = string.Empty;
        X2ItemText.text = string.Empty;
        ExpCharacter.text = string.Empty;
        GoldCharacter.text = string.Empty;
        TitleText.text = string.Empty;
        AD_RetryCount.text = string.Empty;

        totalExp = 0;
        X2Item = 0;
        characterExp = 0;

        totalGold = 0;
        characterGold = 0;

        foreach (Image star in StarSpriteList) { star.sprite = OffStar; }

        LevelSlider.value = 0;
        SliderLevelText.text = "0/0";
        VitaminCountText.text = string.Empty;

        LevelUpPopup.SetActive(false);

        foreach (GameObject ranking in RankingList)
        {
            // Ranking rows start off to the side at x 450; the sequence in SetResultPopup slides
            // them into their places.
            ranking.rectTransform().localPosition = new Vector3(450f, -25f, 0f);
            ranking.FindChild("My_Image").SetActive(false);
        }

        isPass = false;
        passUserId.Clear();

        BackLight.localPosition(new Vector3(0f, 370f, 0f));
        BackStars.localScale(Vector3.zero);

        StarParticle.SetActive(false);
        Combo.SetActive(false);

        changeRankingPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// A null response is logged and ignored, so the previous panel state stays. Call order
    /// matters: the slider is set from the old UserInfo.userExp before StartExpAnimation's
    /// coroutine overwrites it.
    /// </summary>
    public void SetResultPopup(RES_SingleResult res)
    {
        if (res == null)
        {
            Debug.Log("RES_SingleGameResult is NULL");
            return;
        }

        InitResultPopup();

        data = res;

        //disable buttons if next stage is not open
        if (res.isNextStageOpen == true)
        {
            NextButton.SetActive(true);
        }
        else
        {
            NextButton_OFF.SetActive(true);
        }

        //success, fail
        if (0 < res.starCount)
        {
            CompleteBG.SetActive(true);

            TitleText.text = "<size=45><color=#FFDD00FF>CHAPTER" + GameInfo.chapterNumber + "-" +
                                GameInfo.stageNumber + "</color></size>" + "\n" +
                            "<size=55><color=#00F6FFFF>COMPLETED</color></size>";
        }
        else
        {
            masterAgent.audioAgent.PlayAudio("gameResultFail");
            FailBG.SetActive(true);

            TitleText.text = "<size=45><color=#FFDD00FF>CHAPTER" + GameInfo.chapterNumber + "-" +
                                GameInfo.stageNumber + "</color></size>" + "\n" +
                             "<size=55><color=#FFFFFFAB>FAILED</color></size>";
        }

        // Rounds the used time to one decimal by formatting with N1 and parsing back, e.g. 12.345
        // becomes 12.3.
        SpanTimeText.text = float.Parse(res.usedTime.ToString("N1")) + "<color=#00f6ff> sec</color>";
        ScoreText.text = GameInfo.scoreCount + "<color=#00f6ff>/10</color>";
        ExpText.text = ((long)totalExp).FormatComma();
        X2ItemText.text = X2Item.FormatComma();
        ExpCharacter.text = characterExp.FormatComma();

        //Gold
        UserInfo.userGold = res.userGold;
        GoldText.text = ((long)totalGold).FormatComma();
        GoldCharacter.text = characterGold.FormatComma();

        //Level
        if (res.isLevelUp)
        {
            UserLevelPrefab.SetLevel(true, true);
            UserInfo.userLevel = res.userLevel;
            UserInfo.userGrade = res.userGrade;
            UserInfo.iconCount = res.iconCount;
            LevelSlider.maxValue = res.prevMaxUserExp;
            LevelSlider.value = UserInfo.userExp;
            prevMaxUserExp = res.prevMaxUserExp;
            maxUserExp = res.maxUserExp;
            SliderLevelText.text = UserInfo.userExp.FormatComma() + "/<color=#ffffff>" + res.prevMaxUserExp.FormatComma() + "</color>";
        }
        else
        {
            UserLevelPrefab.SetLevel(res.userGrade, res.iconCount, true, true);
            LevelSlider.maxValue = res.maxUserExp;
            LevelSlider.value = UserInfo.userExp;
            maxUserExp = res.maxUserExp;
            SliderLevelText.text = UserInfo.userExp.FormatComma() + "/<color=#ffffff>" + res.maxUserExp.FormatComma() +"</color>";
        }
        VitaminCountText.text = "-" + res.retryVitamin.ToString();

        // A count of zero or below shows the disabled ad-retry cover; otherwise the remaining
        // count is shown out of 5.
        if (res.retryAdCount <= 0)
        {
            AD_RetryButtonOFF.SetActive(true);
        }
        else
        {
            AD_RetryButtonOFF.SetActive(false);
            AD_RetryCount.text = "(" + res.retryAdCount + "/5)";
        }

        // Every row is reset to the empty state and its click listeners are removed, so repeated
        // results do not stack profile handlers.
        for (int idx = 0; idx < RankingList.Length; idx++)
        {
            RankingUser rankingUser = RankingList[idx].GetComponent<RankingUser>();
            rankingUser.UserCharacter.gameObject.SetActive(false);
            rankingUser.NoUser.SetActive(true);
            rankingUser.Cover.onClick.RemoveAllListeners();
        }

        //Ranking
        for (int idx = 0; idx < res.rankList.Count; idx++)
        {
            RankingUser rankingUser = RankingList[idx].GetComponent<RankingUser>();
            rankingUser.NoUser.SetActive(false);
            rankingUser.UserId = res.rankList[idx].userId;
            rankingUser.UserName.text = res.rankList[idx].nickName;
            rankingUser.Score.text = res.rankList[idx].scorePoint.FormatComma();
            // rankingUser is declared inside the loop, so each listener opens the profile of its
            // own row's user.
            rankingUser.Cover.onClick.AddListener(delegate
            {
                Helper.ProfileShow(rankingUser.UserId);
            });
            rankingUser.UserCharacter.gameObject.SetActive(true);
            Helper.CharacterLoad(rankingUser.UserCharacter, res.rankList[idx].userCharacter.characterName, Helper.RANKING_CHARACTER_SIZE);
            Helper.SingleResultRankingCharacterImageRePosition(rankingUser.UserCharacter, res.rankList[idx].userCharacter.characterName);
            // Only the row whose userId matches the current user gets the marker.
            if (res.rankList[idx].userId == UserInfo.userId)
            {
                rankingUser.Me_Image.SetActive(true);
            }
        }

        gameObject.SetActive(true);
        ResultMainPanel.localScale(Vector3.zero);

        // The score count starts at once; the experience count starts 2 seconds later.
        StartPointAnimation(res.totalPoint);
        StartExpAnimation(res.userExp);

        var sequence = DOTween.Sequence();

        sequence.Append(ResultMainPanel.rectTransform().DOScale(Vector3.one, 0.2f));

        // Each star sprite is switched on immediately, while its effect grows from double size and
        // is hidden at the end of its tweens; later stars use shorter scale tweens.
        if (0 < res.starCount)
        {
            StarEffectList[0].SetActive(true);
            StarEffectList[0].localScale(Vector3.one * 2);
            sequence.Append(StarEffectList[0].rectTransform().DORotate(Vector3.zero, 0.1f));
            sequence.Append(StarEffectList[0].rectTransform().DOScale(1, 0.1f));
            sequence.Append(StarEffectList[0].rectTransform().DORotate(new Vector3(0f, 0f, 72f), 0.01f).OnComplete(() => {
                StarEffectList[0].SetActive(false);
            }));
            StarSpriteList[0].sprite = OnStar;
            sequence.AppendInterval(0.05f);
        }
        if (1 < res.starCount)
        {
            StarEffectList[1].SetActive(true);
            StarEffectList[1].localScale(Vector3.one * 2);
            sequence.Append(StarEffectList[1].rectTransform().DORotate(Vector3.zero, 0.1f));
            sequence.Append(StarEffectList[1].rectTransform().DOScale(1, 0.07f));
            sequence.Append(StarEffectList[1].rectTransform().DORotate(new Vector3(0f, 0f, 72f), 0.01f).OnComplete(() => {
                StarEffectList[1].SetActive(false);
            }));
            StarSpriteList[1].sprite = OnStar;
            sequence.AppendInterval(0.03f);
        }
        if (2 < res.starCount)
        {
            StarEffectList[2].SetActive(true);
            StarEffectList[2].localScale(Vector3.one * 2);
            sequence.Append(StarEffectList[2].rectTransform().DORotate(Vector3.zero, 0.1f));
            sequence.Append(StarEffectList[2].rectTransform().DOScale(1, 0.05f));
            sequence.Append(StarEffectList[2].rectTransform().DORotate(new Vector3(0f, 0f, 72f), 0.01f).OnComplete(() => {
                StarEffectList[2].SetActive(false);
            }));
            StarSpriteList[2].sprite = OnStar;
        }

        int maxCombo = SingleGameAgent.Instance.MaxComboCount;
        // The combo badge shows only when the local max combo is above 1, and it displays the
        // larger of the server and local counts.
        if (maxCombo > 1)
        {
            Combo.GetComponent<ComboResult>().ComboCount = res.combo > maxCombo ? res.combo : maxCombo;
            Combo.SetActive(true);
        }

        // Rows slide in one after another to x -195, 0 and 195, after the stars.
        sequence.Append(RankingList[0].rectTransform().DOAnchorPosX(-195, 0.2f).SetEase(Ease.InOutBounce));

        sequence.Append(RankingList[1].rectTransform().DOAnchorPosX(0, 0.15f).SetEase(Ease.InOutBounce));

        sequence.Append(RankingList[2].rectTransform().DOAnchorPosX(195, 0.1f).SetEase(Ease.InOutBounce));

        if (res.starCount > 0)
        {
            StartCoroutine(WinSound());

            // The back light turns 360 degrees every 7 seconds and loops without end.
            BackLight.rectTransform().DORotate(new Vector3(0, 0, 360), 7, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            BackStars.rectTransform().DOScale(1, 0.3F);
            StarParticle.SetActive(true);
        }
        else
        {
            StartCoroutine(LoseSound());
        }

        // Both flags come from the response; FixedUpdate clears isLevelUpAnimation once the bar
        // fills, while isLevelUp keeps the later popup decision.
        isLevelUp = res.isLevelUp;
        isLevelUpAnimation = res.isLevelUp;

        // With no level up, the ranking change shows now with a 2 second delay; otherwise it is
        // deferred to FixedUpdate through isPass.
        if (res.isPass == true)
        {
            passUserId = res.passUserId;

            if (res.isLevelUp == false)
            {
                changeRankingPopup.ShowPopup(res.passList, passUserId, 2f);
            }
            else
            {
                isPass = res.isPass;
            }
        }
    }

    /// <summary>
    /// Waits for the success clip's length so the win clip starts after it.
    /// </summary>
    IEnumerator WinSound()
    {
        masterAgent.audioAgent.PlayAudio("gameResultSuccess");
        yield return new WaitForSeconds(masterAgent.audioAgent.SoundLength("gameResultSuccess"));
        masterAgent.audioAgent.PlayAudio("win");
    }

    /// <summary>
    /// Waits for the fail clip's length so the lose clip starts after it.
    /// </summary>
    IEnumerator LoseSound()
    {
        masterAgent.audioAgent.PlayAudio("gameResultFail");
        yield return new WaitForSeconds(masterAgent.audioAgent.SoundLength("gameResultFail"));
        masterAgent.audioAgent.PlayAudio("lose");
    }

    /// <summary>
    /// Restarts the score count from 0 toward the given total; FixedUpdate does the counting.
    /// </summary>
    public void StartPointAnimation(long targetPoint)
    {
        score = 0;

        this.targetPoint = targetPoint;

        isPointAnimation = true;
    }

    public void StartExpAnimation(int targetExp)
    {
        StartCoroutine(StartExpAnimationCo(targetExp));
    }

    /// <summary>
    /// After the 2 second wait, the new exp becomes both the slider target and the stored user exp.
    /// </summary>
    IEnumerator StartExpAnimationCo(int targetExp)
    {
        yield return new WaitForSeconds(2f);

        this.targetExp = targetExp;
        UserInfo.userExp = targetExp;

        isLevelAnimation = true;
    }

    /// <summary>
    /// Shows the level-up popup and hides it again after 2 seconds through InActiveLevelUp, called
    /// by name.
    /// </summary>
    public void ActiveLevelUp()
    {
        LevelUserLevelPrefab.SetLevel(false, true);
        LevelUpPopup.SetActive(true);
        Invoke("InActiveLevelUp", 2f);
    }

    public void InActiveLevelUp()
    {
        LevelUpPopup.SetActive(false);
    }

    /// <summary>
    /// Disables the result buttons so repeated taps cannot start another action before the Lobby
    /// loads.
    /// </summary>
    public void CloseButton(GameObject obj)
    {
        gameAgent.StopMoveToLoginScene();

        obj.GetComponent<Button>().interactable = false;
        RetryButtonObject.GetComponent<Button>().interactable = false;
        AD_RetryButtonON.GetComponent<Button>().interactable = false;
        NextButton.GetComponent<Button>().interactable = false;

        Helper.isNextStage = false;

        StartCoroutine(Helper.GoToMoveScene("Lobby", true));
    }

    /// <summary>
    /// Loads the same Lobby scene as CloseButton; only Helper.isNextStage differs, here set to
    /// true.
    /// </summary>
    public void NextButtonAct()
    {
        gameAgent.StopMoveToLoginScene();

        NextButton.GetComponent<Button>().interactable = false;

        Helper.isNextStage = true;

        StartCoroutine(Helper.GoToMoveScene("Lobby", true));
    }

    /// <summary>
    /// The retry button is turned back on only when the server answers OK; any other result or HTTP
    /// code leaves it disabled.
    /// </summary>
    public void RetryButton(bool isAd = false)
    {
        gameAgent.StopMoveToLoginScene();

        RetryButtonObject.GetComponent<Button>().interactable = false;

        REQ_SingleRetry request = new REQ_SingleRetry();

        request.isAd = isAd;

        // The URL path is built from the request's fields in the order user, chapter, stage, ad
        // flag.
        string urlSuffix = string.Format("singleGame/retry/{0}/{1}/{2}/{3}",
            request.userId, request.chapterNumber, request.stageNumber, request.isAd);

        masterAgent.HttpGetSend<RES_SingleRetry>(urlSuffix, delegate (RES_SingleRetry res, int code)
        {
            if (code == 200)
            {
                if (res.result == "OK")
                {
                    // Stores the server's chapter, stage and vitamin before restarting, so the
                    // restart uses the server's values.
                    GameInfo.chapterNumber = res.chapterNumber;
                    GameInfo.stageNumber = res.stageNumber;
                    UserInfo.userVitamin = res.userVitamin;
                    masterAgent.VitaminCheck();

                    gameAgent.ReStart();

                    RetryButtonObject.GetComponent<Button>().interactable = true;
                }
                else if (res.result == "NotEnoughVitamin")
                {
                    // Both choices load the Lobby; only the Yes choice sets the vitamin-shop flag
                    // first.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO,
                        delegate
                        {
                            masterAgent.isGoVitaminShop = true;
                            StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                        },
                        delegate
                        {
                            StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                        });
                }
            }
        });
    }

    /** Purpose: 기회추가 */
    public void ShowRewardedAd(GameObject obj)
    {
        gameAgent.StopMoveToLoginScene();

        obj.GetComponent<Button>().interactable = false;

        // The server confirms an ad retry is available and returns the remaining count before any
        // ad is shown.
        string urlSuffix = string.Format("singleGame/retryAd/{0}", UserInfo.userId);

        masterAgent.HttpGetSend<RES_RetryAD>(urlSuffix, delegate (RES_RetryAD res, int code)
        {
            if (code == 200)
            {
                if (res.result == "OK")
                {
                    //Disable Button : res.retryAdCount == 0
                    if (res.retryAdCount <= 0)
                    {
                        AD_RetryButtonOFF.SetActive(true);
                    }
                    else
                    {
                        AD_RetryButtonOFF.SetActive(false);
                        AD_RetryCount.text = "<color=#FED51BFF>(" + res.retryAdCount + "/5" + ")</color>";
                    }

                    // When no rewarded video is ready, the retry goes ahead at once as an ad
                    // retry; the button is re-enabled right after Show is called, not when the ad
                    // ends.
                    if (Advertisement.IsReady("rewardedVideo"))
                    {
                        var options = new ShowOptions { resultCallback = HandleShowResult };
                        Advertisement.Show("rewardedVideo", options);
                        obj.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        RetryButton(true);
                        obj.GetComponent<Button>().interactable = true;
                    }
                }
                else if (res.result == "NOT_ENOUGH_COUNT")
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("retryAd.notEnoughCount"), false, POPUP_TYPE.OK_ONLY);

                    obj.GetComponent<Button>().interactable = true;
                }
            }
        });
    }
    
    /// <summary>
    /// Every outcome, whether finished, skipped or failed, leads to the same ad retry request.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RetryButton(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                RetryButton(true);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                RetryButton(true);
                break;
        }
    }
}
