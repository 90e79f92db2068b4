/*
 * Drives the single-player stage map. On every enable it clears leftover avatar objects, loads the
 * stage list from MasterAgent's preloaded copy or from a GET request, and fills the chapter
 * prefabs from it. ListInit is the hub of that path: it sets the last and farthest reached chapter
 * and stage, the ad buttons and the review popup, then starts ViewMove, which scrolls to the
 * player's stage and reveals the list. While the user scrolls, MoveCheck maps the vertical scroll
 * position to a chapter through chapterHeight and updates the header texts. An ad button sends a
 * server request, then the ad plays, then HandleShowResult applies the reward values the server
 * sent, with ClickAdStage and resAd carrying state across those callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using I2.Loc;

public class SingleListPopup : MonoBehaviour {
    MasterAgent Master;
    public PopupManager Popup;
    public GameObject LoadingObject;
    public GameObject ShowObject;
    public RectTransform BackMoveRect;
    public SingleStagePrefab[] Chapters;
    public SingleSelectPopup selectPopup;

    public GameObject ListPanel;
    public GameObject ListPrefab;

    public ScrollRect scroll;

    public Text stageNameText;
    public Text stageStarText;

    public GameObject[] AdButtonObjects;
    public GameObject[] EffectParents;
    public GameObject ReviewPopup;

    public SingleCharacterMove SingleCharacter_Move;

    [HideInInspector]
    public GameObject PreviousRanker;
    [HideInInspector]
    public GameObject NextRanker;
    [HideInInspector]
    public GameObject MyAvatar;
    [HideInInspector]
    public GameObject MyAvatarRect;

    /// <summary>
    /// The map character's parent must hold a RectMask2D, which ViewMove checks and OpenCloudEffect
    /// turns off.
    /// </summary>
    [HideInInspector]
    public RectTransform UserCharacterRect;
    [HideInInspector]
    public bool isLastOpen;
    [HideInInspector]
    public bool isNextStage;
    /// <summary>
    /// Last and farthest reached chapter and stage are 1-based and are used by ViewMove and by the
    /// next-stage jump in ListInit.
    /// </summary>
    [HideInInspector]
    public int lastChapter;
    [HideInInspector]
    public int lastStage;
    [HideInInspector]
    public int farChapter;
    [HideInInspector]
    public int farStage;
    [HideInInspector]
    public string previousImage;
    [HideInInspector]
    public string previousNickname;
    [HideInInspector]
    public int previousLevel;
    [HideInInspector]
    public string nextImage;
    [HideInInspector]
    public string nextNickname;
    [HideInInspector]
    public int nextLevel;
    /// <summary>
    /// Set when the server sends no next ranker, meaning an empty nickname or a level below 1.
    /// </summary>
    [HideInInspector]
    public bool isNextRanker;
    /// <summary>
    /// When this list is not empty, OpenCloudEffect reads indices 0 and 1, so it needs at least two
    /// entries.
    /// </summary>
    [HideInInspector]
    public List<RectTransform> StageCloudRect;
    /// <summary>
    /// Share of the normalized scroll range per chapter, 1/(ChapterLength-1); with five chapters it
    /// is 0.25, so index 2 starts at 0.5.
    /// </summary>
    [HideInInspector]
    public float chapterHeight;

    /// <summary>
    /// Stays false until the stage list has been handled, and MoveCheck does nothing before then.
    /// </summary>
    private bool isInit;
    private int ChapterLength;
    /// <summary>
    /// Holds the 0-based chapter the header shows; OnEnable sets it to -1 so the first computed
    /// chapter always differs.
    /// </summary>
    private int beforeChapter;
    private int nowChapter;
    /// <summary>
    /// Holds the 0-based index of the clicked ad button, read later by the reward callback and the
    /// hiding coroutine; a second click before those run replaces it.
    /// </summary>
    private int ClickAdStage;
    private Vector2 velocity;

    /// <summary>
    /// Keeps the server reply for the last ad request until the ad result callback applies it.
    /// </summary>
    RES_SingleStageAd resAd;

    private void Awake()
    {
        Master = MasterAgent.Instance;
    }

    /// <summary>
    /// Maps the scroll position to a 0-based chapter with hysteresis. Example with chapterHeight
    /// 0.25: position 0.45 gives 1.8, so chapter 2 is shown when moving up from 1; at 1.55 the
    /// first pass gives 1, but the 0.5 pass gives 2 again, so the header stays on 2.
    /// </summary>
    public void MoveCheck()
    {
        // ChapterLength is -1 until ListInit runs, so this also blocks use before the list is
        // known.
        if (!isInit || ChapterLength < 1)
        {
            return;
        }
        nowChapter = (int)(scroll.verticalNormalizedPosition / chapterHeight) + (scroll.verticalNormalizedPosition / chapterHeight % 1 > 0.6f ? 1 : 0);
        if (!beforeChapter.Equals(nowChapter))
        {
            if(nowChapter > beforeChapter)
            {
                beforeChapter = nowChapter;
                stageNameText.text = Chapters[beforeChapter].chapter.chapterName;
                stageStarText.text = Chapters[beforeChapter].chapter.chapterStar + "/30";
            }
            else
            {
                // Rounding at 0.5 instead of 0.6 makes the downward switch happen later than the
                // upward one, so jitter between 1.5 and 1.6 never flips the header.
                nowChapter = (int)(scroll.verticalNormalizedPosition / chapterHeight) + (scroll.verticalNormalizedPosition / chapterHeight % 1 > 0.5f ? 1 : 0);
                if (!beforeChapter.Equals(nowChapter))
                {
                    beforeChapter = nowChapter;
                    stageNameText.text = Chapters[beforeChapter].chapter.chapterName;
                    stageStarText.text = Chapters[beforeChapter].chapter.chapterStar + "/30";
                }
            }
        }
    }
    private void OnEnable()
    {
        if(BackMoveRect != null)
        {
            BackMoveRect.anchoredPosition = Vector2.zero;
        }
        // The list stays hidden until ViewMove has positioned it, and objects from the previous
        // opening are destroyed before reloading.
        ShowObject.SetActive(false);
        Destroy(MyAvatarRect);
        Destroy(MyAvatar);
        Destroy(PreviousRanker);
        Destroy(NextRanker);
        isNextRanker = false;
        isLastOpen = false;
        beforeChapter = -1;
        nowChapter = -1;
        ChapterLength = -1;
        isInit = false;
        ShowStageList();
    }

    /// <summary>
    /// The index is 0-based on the client and is sent as a 1-based stage; the ad shows only after a
    /// 200 reply and a ready placement.
    /// </summary>
    public void AdButtonClick(int index)
    {
        Master.ButtonSoundPlay();
        REQ_SingleStageAd data = new REQ_SingleStageAd();
        ClickAdStage = index; 
        data.adStage = index + 1;
        Master.HttpPostSend<RES_SingleStageAd>("singleGame/ad", data, (res, code) =>
        {
            if (code.Equals(200))
            {
                resAd = res;
                if (Advertisement.IsReady("singleGame"))
                {
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = HandleShowResult;
                    Advertisement.Show("singleGame", options);
                    Debug.Log("Ad show");
                }
                else
                {

                }
            }
        });
    }

    /// <summary>
    /// Runs for every ShowResult, skipped or failed ads included, copying the stored server totals
    /// into UserInfo; each non-zero reward plays particle type 0 to 3 (gem, gold, vitamin, quiz
    /// point) on the clicked button's effect parent.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        UserInfo.userGold = resAd.userGold;
        UserInfo.userGem = resAd.userGem;
        UserInfo.userVitamin = resAd.userVitamin;
        UserInfo.userQuizPoint = resAd.userQuizPoint;
        if (resAd.recevieGem > 0)
        {
            Helper.EffectParticle(0, EffectParents[ClickAdStage], resAd.recevieGem);
        }
        if (resAd.recevieGold > 0)
        {
            Helper.EffectParticle(1, EffectParents[ClickAdStage], resAd.recevieGold);
        }
        if (resAd.recevieVitamin > 0)
        {
            Helper.EffectParticle(2, EffectParents[ClickAdStage], resAd.recevieVitamin);
        }
        if (resAd.recevieQuizPoint > 0)
        {
            Helper.EffectParticle(3, EffectParents[ClickAdStage], resAd.recevieQuizPoint);
        }
        // The button is hidden after 1.5 seconds so the particles can play first.
        EndRewardEffect();
    }

    public void EndRewardEffect()
    {
        StartCoroutine("RewardEffectEnd");
    }

    IEnumerator RewardEffectEnd()
    {
        yield return new WaitForSeconds(1.5f);
        AdButtonObjects[ClickAdStage].SetActive(false);
    }

    /* 구름 이펙트 효과 */
    public IEnumerator OpenCloudEffect()
    {
        // Snaps the character below view, slides the clouds apart, raises the character to -65 and
        // settles it at -118, then hides the clouds; the parent mask is disabled only at the end,
        // so the character stays clipped during the rise.
        UserCharacterRect.DOAnchorPosY(-200, 0);
        if (StageCloudRect != null && StageCloudRect.Count > 0)
        {
            Master.PlaySound("cloudMove");
            StageCloudRect[0].DOAnchorPosX(870, 1.4f);
            StageCloudRect[1].DOAnchorPosX(-980, 1.4f);
            yield return new WaitForSeconds(0.4f);
        }
        UserCharacterRect.transform.localScale = Vector2.one;
        SelreriaChain.SetActive(UserCharacterRect.transform, true);
        UserCharacterRect.DOAnchorPosY(-65, 0.2f);
        yield return new WaitForSeconds(0.2f);
        UserCharacterRect.DOAnchorPosY(-118, 0.1f);
        if (StageCloudRect != null && StageCloudRect.Count > 0)
        {
            StageCloudRect[0].parent.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
        UserCharacterRect.parent.GetComponent<RectMask2D>().enabled = false;
    }
    public void ShowStageList()
    {
        // A preloaded list is used once and cleared in ListInit; isInit is set before ListInit
        // here, but on the HTTP path only after the reply, whatever its status.
        if (Master.SinglePreLoad != null)
        {
            LoadingObject.SetActive(true);
            isInit = true;
            ListInit(Master.SinglePreLoad);
        }
        else
        {
            Master.isHttpError = true;
            Master.HttpGetSend<RES_SingleStageList>("singleGame/" + UserInfo.userId, (res, code) =>
            {
                if (code.Equals(200))
                {
                    ListInit(res);
                }
                else
                {
                    Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
                }
                isInit = true;
                res = null;
            });
        }
    }

    void ListInit(RES_SingleStageList res)
    {
        // The tutorial shows only if the server reports it unfinished and no local Tutorial_Single
        // flag exists.
        if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Single")))
        {
            Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.SINGLE);
        }
        // Each of the five ad buttons stays visible only while its stage ad is unused.
        AdButtonObjects[0].SetActive(!res.isStage1Ad);
        AdButtonObjects[1].SetActive(!res.isStage2Ad);
        AdButtonObjects[2].SetActive(!res.isStage3Ad);
        AdButtonObjects[3].SetActive(!res.isStage4Ad);
        AdButtonObjects[4].SetActive(!res.isStage5Ad);
        // The review popup needs lastChapter above 1; SingleReview 0 opens it, 1 opens it unless
        // SingleReviewLater equals today's day of the month, and 2 never does.
        if (res.isReview && res.lastChapter > 1)
        {
            if (!PlayerPrefs.GetInt("SingleReview").Equals(2))
            {
                if (PlayerPrefs.GetInt("SingleReview").Equals(0))
                {
                    Popup.PopupOpen(ReviewPopup);
                }
                else if (PlayerPrefs.GetInt("SingleReview").Equals(1))
                {
                    int later = PlayerPrefs.GetInt("SingleReviewLater");
                    if (!later.Equals(System.DateTime.Now.Day))
                    {
                        Popup.PopupOpen(ReviewPopup);
                    }
                }
            }
        }

        ChapterLength = res.chapterInfos.Count;
        previousLevel = -1;
        nextLevel = -1;
        if (res.previousCharacter != null)
        {
            previousImage = res.previousCharacter.characterName;
            previousNickname = res.previousNickname;
            previousLevel = res.previousLevel;
        }
        if (res.nextCharacter != null)
        {
            nextImage = res.nextCharacter.characterName;
            nextNickname = res.nextNickname;
            nextLevel = res.nextLevel;
        }
        
        chapterHeight = 1f / (ChapterLength - 1);

        lastChapter = res.lastChapter;
        lastStage = res.lastStage;
        farChapter = res.farChapter;
        farStage = res.farStage;
        
        // A 0/0 reply means nothing is reached yet, so all four values start at chapter 1, stage
        // 1.
        if (res.lastChapter.Equals(0) && res.lastStage.Equals(0))
        {
            lastChapter = 1;
            lastStage = 1;
            farChapter = 1;
            farStage = 1;
        }

        if (string.IsNullOrEmpty(nextNickname)|| nextLevel < 1)
        {
            isNextRanker = true;
        }

        /* Chapter 오픈 작업 */
        for (int i = 0; i < Chapters.Length; ++i)
        {
            // This loop covers every prefab, so chapterInfos needs at least Chapters.Length
            // entries, though only the first ChapterLength are initialised below.
            Chapters[i].chapterNumber = res.chapterInfos[i].chapterNumber;
            Chapters[i].chapterName = res.chapterInfos[i].chapterName;
            Chapters[i].chapter = res.chapterInfos[i];
        }

        for (int i = 0; i < ChapterLength; ++i)
        {
            Chapters[i].PrefabInit();
        }
        // lastChapter is 1-based, while the Chapters array is 0-based.
        nowChapter = lastChapter - 1;
        beforeChapter = nowChapter;
        stageNameText.text = Chapters[beforeChapter].chapter.chapterName;
        stageStarText.text = Chapters[beforeChapter].chapter.chapterStar + "/30";
        
        Chapters[ChapterLength - 1].lastChain.SetActive(false);
        /* Stage 1-1 예외처리 */
        if (res.lastChapter.Equals(1) && res.lastStage.Equals(1))
        {
            Chapters[0].Stage[0].isChapterOpen = true;
        }

        // Helper.isNextStage is a one-shot flag. After stage 10 the jump goes to
        // Chapters[lastChapter].Stage[0] only while lastChapter is below 5; otherwise
        // Stage[lastStage] is the next stage because lastStage is 1-based, so chapter 2 stage 4
        // clicks Chapters[1].Stage[4].
        if (Helper.isNextStage)
        {
            Helper.isNextStage = false;
            isNextStage = true;
            if (lastStage.Equals(10))
            {
                if (lastChapter < 5)
                {
                    Chapters[lastChapter].Stage[0].GetComponent<SingleStageButton>().StageClick();
                }
            }
            else
            {
                Chapters[lastChapter-1].Stage[lastStage].GetComponent<SingleStageButton>().StageClick();
            }
        }

        // Clearing the preload makes the next enable fetch a fresh list.
        if (Master.SinglePreLoad != null)
        {
            Master.SinglePreLoad = null;
        }

        StartCoroutine(ViewMove());
    }

    /// <summary>
    /// The scroll target is the chapter start plus a tenth of a chapter per stage away from stage
    /// 5. For example, chapterHeight 0.25 with chapter 3, stage 8 gives 0.5 + 0.025 * 3 = 0.575,
    /// while chapter 1, stage 1 gives -0.1, clamped to 0.
    /// </summary>
    public IEnumerator ViewMove()
    {
        // 스크롤 이동
        float position = (chapterHeight * (lastChapter - 1)) + (chapterHeight * 0.1f) * (lastStage - 5); ;
        // MoveCheck reads the scroll position as it stands before the assignment below.
        MoveCheck();
        if (position > 1)
        {
            position = 1;
        }
        else if (position < 0)
        {
            position = 0;
        }
        scroll.verticalNormalizedPosition = position;
        // Waits one frame after setting the position before showing the list and hiding the
        // loader.
        yield return 0;
        ShowObject.SetActive(true);
        LoadingObject.SetActive(false);
        StartCoroutine(Chapters[lastChapter - 1].OnStageEffect(Chapters[lastChapter-1].Stage[lastStage - 1].EffectImage));

        // Runs only when the character sits in a spawned Avatar_Rect whose mask is still on;
        // OpenCloudEffect turns that mask off, so it plays once per spawn.
        if (UserCharacterRect.parent.name.Equals("Avatar_Rect(Clone)") && UserCharacterRect.parent.GetComponent<RectMask2D>().enabled)
        {
            StartCoroutine("OpenCloudEffect");
        }
    }


}
