/*
 * Shows one single-player stage: the caller must set selectStage, chapterNum and stage before
 * enabling the popup, because OnEnable reads them to request the stage's category, best score,
 * stars, vitamin cost, item price and top rankers. ItemClick turns the X2 item on or off on the
 * server and takes isItem only from a successful answer. StartClick sends the chapter, the stage
 * and that flag, and on OK copies the results into GameInfo and UserInfo and loads the SingleGame
 * scene. A shortage answer opens a yes/no popup that leads to the lobby shop's Gold or Vitamin
 * tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;

/**
 * 싱글 스테이지 선택 팝업 : 스테이지 정보, X2 아이템 구매, 스테이지 입장 (SingleStageButton.StageClick 에서 열림)
 */
public class SingleSelectPopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;

    public Text StageText;              // "챕터 - 스테이지"
    public Text CategoryText;           // 카테고리
    public Text ScoreText;              // 최고 점수
    public GameObject[] StarObjects;    // 획득한 별
    public Text VitaminText;            // 회당 소모 비타민
    public Text ItemPriceText;          // X2 아이템 가격
    public GameObject ItemCheckObject;  // X2 아이템 구매 표시
    public Button StartButton;

    public Text[] RankerNameTexts;      // 랭커 닉네임
    public Text[] RankerScoreTexts;     // 랭커 점수

    [HideInInspector]
    public string selectStage;
    [HideInInspector]
    public int chapterNum;
    [HideInInspector]
    public SingleStage stage;

    /// <summary>
    /// Set only from a successful item response, and sent by StartClick as itemUse.
    /// </summary>
    private bool isItem;

    private void Awake()
    {
        Master = MasterAgent.Instance;
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        StageText.text = selectStage;
        isItem = false;
        ItemCheckObject.SetActive(false);
        // Turned back on here because a successful StartClick leaves it disabled.
        StartButton.interactable = true;

        Request_StageSelect();
    }

    // 스테이지 정보
    void Request_StageSelect()
    {
        Master.HttpGetSend<RES_SingleStageSelect>("singleGame/select/" + UserInfo.userId + "/" + chapterNum + "/" + stage.stageNumber, (res, code) => {
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                CategoryText.text = res.category;
                ScoreText.text = Helper.FormatComma(res.scorePoint, 0);
                for (int i = 0; i < StarObjects.Length; i++)
                {
                    // With three star objects and a starCount of 2, the first two show; any count
                    // above the array length shows them all.
                    StarObjects[i].SetActive(i < res.starCount);
                }
                VitaminText.text = res.vitamin;
                ItemPriceText.text = Helper.FormatComma(res.itemPrice, 0);

                for (int i = 0; i < RankerNameTexts.Length; i++)
                {
                    // A null or short ranker list blanks the rest of the rows: with 3 rows and 1
                    // ranker, rows 1 and 2 get empty text. RankerScoreTexts must be at least as
                    // long as RankerNameTexts.
                    bool isRanker = res.ranker != null && i < res.ranker.Count;
                    RankerNameTexts[i].text = isRanker ? res.ranker[i].nickname : string.Empty;
                    RankerScoreTexts[i].text = isRanker ? Helper.FormatComma(res.ranker[i].scorePoint, 0) : string.Empty;
                }
            }
            res = null;
        });
    }

    // X2 아이템 구매 / 취소
    public void ItemClick()
    {
        Master.ButtonSoundPlay();

        REQ_SingleStageItem req = new REQ_SingleStageItem();
        // The request asks for the opposite of the current state, so the same button buys and
        // cancels.
        req.isItem = !isItem;
        req.chapterNumber = chapterNum;
        req.stageNumber = stage.stageNumber;

        Master.HttpPostSend<RES_SingleStageItem>("singleGame/item", req, (res, code) => {
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                if (res.result.Equals("OK"))
                {
                    isItem = res.isItem;
                    ItemCheckObject.SetActive(isItem);
                    UserInfo.userGold = res.userGold;
                    Master.GetUserInfoRefresh();
                }
                else if (res.result.Equals("NOT_ENOUGH_GOLD"))
                {
                    // Yes goes to ResourceShopClick, which switches tabs if the shop is already
                    // open and otherwise opens it on the Gold tab.
                    Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoldGoBuy"), false, POPUP_TYPE.YES_NO, delegate {
                        Popup.Lobby.ResourceShopClick("Gold");
                    });
                }
            }
            res = null;
        });
    }

    // 스테이지 입장 (비타민 소모)
    public void StartClick()
    {
        Master.ButtonSoundPlay();
        // Turned off at once so that repeated taps send no second entry request while this one is
        // pending.
        StartButton.interactable = false;

        REQ_SingleStageIn req = new REQ_SingleStageIn();
        req.chapterNumber = chapterNum;
        req.stageNumber = stage.stageNumber;
        req.itemUse = isItem;

        Master.HttpPostSend<RES_SingleStageIn>("singleGame/in", req, (res, code) => {
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                if (res.result.Equals("OK"))
                {
                    GameInfo.chapterNumber = res.chapterNumber;
                    GameInfo.stageNumber = res.stageNumber;
                    // useItem comes from the request that was sent, while chapter and stage come
                    // from the response.
                    GameInfo.useItem = req.itemUse;
                    UserInfo.userGold = res.userGold;
                    UserInfo.userVitamin = res.userVitamin;

                    StartCoroutine(Helper.GoToMoveScene("SingleGame", true));
                    // Returning leaves the button disabled while the scene loads; any other
                    // outcome, a non-200 code included, falls through to re-enable it.
                    return;
                }
                else if (res.result.Equals("NOT_ENOUGH_VITAMIN"))
                {
                    Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughVitaminGoBuy"), false, POPUP_TYPE.YES_NO, delegate {
                        Popup.Lobby.ResourceShopClick("Vitamin");
                    });
                }
            }
            StartButton.interactable = true;
        });
    }

    public void CloseClick()
    {
        Master.ButtonSoundPlay();
        Popup.PopupClose(gameObject);
    }
}
