/*
 * Runs a friends popup with two tabs, a friend list and a pending-request list, plus a find-friend
 * sub-page that shows featured users and nickname search results. Enabling the component calls
 * ListTap(0). The request method it picks hides the current list, fetches data over HTTP through
 * MasterAgent, fills an InfinityScrollView from the response, and then calls TapShow to reveal the
 * chosen tab. TapPage is shared state: it decides which request runs, which scroll view
 * ShadowShowCheck reads and which alarm badge is hidden. The find sub-page fills ListPanel[0] with
 * featured entries and ListPanel[1] with search results, while the Searching coroutine spins an
 * indicator until a search response arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using System.Collections;
using OneP.InfinityScrollView;
using DG.Tweening;

public class FriendPopup : MonoBehaviour
{
    /// <summary>
    /// Assigned from MasterAgent.Instance in Awake, so every HTTP call here depends on Awake having
    /// run first.
    /// </summary>
    private MasterAgent Master;
    /// <summary>
    /// When left unassigned in the inspector, OnEnable falls back to PopupManager.Instance.
    /// </summary>
    public PopupManager Popup;

    public GameObject ViewObject;
    public GameObject FriendPage; //친구 목록 리스트
    public GameObject RequestPage; //요청 목록 리스트

    //폰트
    public Text FriendNotListText;
    public Text RequestNotListText;

    public Image FriendTapImage;
    public Image RequestTapImage;
    public Text FriendTapText;
    public Text RequestTapText;

    public Sprite TapOnSprite;
    public Sprite TapOffSprite;

    [HideInInspector]
    public int friendCount;
    [HideInInspector]
    public int friendMaxCount;
    [HideInInspector]
    public int removeCount;

    [HideInInspector]
    public System.Collections.Generic.List<Com.Selreria.Game.MessageSet.Friend> FriendContentList;
    [HideInInspector]
    public System.Collections.Generic.List<Com.Selreria.Game.MessageSet.RequestFriend> RequestContentList;

    /// <summary>
    /// Indexed by TapPage in TapShow, so it needs an entry for tab 0 and tab 1.
    /// </summary>
    public GameObject[] AlramObject;

    public ButtonPress GiftAllButton;
    /// <summary>
    /// Recomputed on each friend-list load: it stays true only when no friend has remainTime above
    /// zero.
    /// </summary>
    private bool isGiftAll;
    public InputField NicknameInputField;
    public Text FriendValueText;

    //친구찾기 팝업
    public GameObject FindFriendPage;
    public Button RefreshButton;
    public GameObject DefaltObject;
    public GameObject NotFindObject;
    public GameObject FindScrollObject;

    //검색 객체
    public GameObject ShadowObject;
    public GameObject FindShadowObject;
    public GameObject FeaturedShadowObject;

    /// <summary>
    /// 0 selects the friend tab and 1 the request tab; any other value makes ListTap load nothing.
    /// </summary>
    private int TapPage;
    /// <summary>
    /// Normalized scroll threshold for the shadow, computed as 1 / (count - 1); a value of zero or
    /// below leaves the shadow unchanged.
    /// </summary>
    private float ListHeight;
    private float FindListHeight;
    private float FeaturedListHeight;

    public GameObject SearchingObject;
    public Transform SearchingRect1;
    public Transform SearchingRect2;
    public Text searchingText;

    /// <summary>
    /// Index 0 holds featured entries and index 1 holds nickname search results; ListPrefab follows
    /// the same indexing.
    /// </summary>
    public GameObject[] ListPanel;
    public GameObject[] ListPrefab;
    public ScrollRect FeaturedScrollRect;

    [HideInInspector]
    public Color DefaultLvColor = new Color(0f / 255f, 168f / 255f, 228f / 255f);
    [HideInInspector]
    public Color DefaultNameColor = new Color(255f / 255f, 212f / 255f, 12f / 255f);
    [HideInInspector]
    public Color OnlineColor = new Color(151f / 255f, 255f / 255f, 0f / 255f);

    /// <summary>
    /// Text color for the unselected tab; the selected tab uses white.
    /// </summary>
    private Color tapOffColor = new Color(58f / 255f, 149f / 255f, 222f / 255f);

    /// <summary>
    /// Index 0 shows FriendContentList and index 1 shows RequestContentList, matching the TapPage
    /// values.
    /// </summary>
    public OneP.InfinityScrollView.InfinityScrollView[] verticleScroll;

    public MessageSendFindPopup messageSendFindPopup;

    public Sprite OnlineSprite;
    public Sprite OfflineSprite;
    public Sprite NoImageSprite;

    void Awake()
    {
        Master = MasterAgent.Instance;
        FriendNotListText.text = I2.Loc.ScriptLocalization.Get("friend.notFirendList");
        RequestNotListText.text = I2.Loc.ScriptLocalization.Get("friend.notRequestList");

        // 친구 찾기 - 닉네임 입력
        NicknameInputField.onEndEdit.AddListener(delegate (string nickname)
        {
            // onEndEdit also fires when focus is lost, so on desktop the search runs only when
            // Return or keypad Enter ended the edit, while on Android and iOS any end of editing
            // searches.
            if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.IPhonePlayer) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                if (string.IsNullOrEmpty(nickname))
                {
                    return;
                }
                // Only nicknames of 1 to 12 characters are sent; longer input reaches the else
                // branch, which resets the sub-page without a request.
                if (nickname.Length > 0 && nickname.Length < 13)
                {
                    // Started by name so that SearchingStop can end it with
                    // StopCoroutine("Searching").
                    StartCoroutine("Searching");
                    Master.HttpGetSend<Com.Selreria.Game.MessageSet.RES_FriendFind>("friend/find/" + Com.Selreria.Game.Common.UserInfo.userId + "/" + nickname, (Com.Selreria.Game.MessageSet.RES_FriendFind res, int code)
                            =>
                    {
                        // The spinner stops on every response, before the status code is checked.
                        SearchingStop();
                        if (code.Equals(200))
                            {
                            // Old search results are removed before new ones are added, so
                            // repeated searches do not stack up.
                            SelreriaChain.Clear(ListPanel[1]);

                            if (res.friends.Count > 0)
                                {
                                    DefaltObject.SetActive(true);
                                    FindScrollObject.SetActive(false);
                                    NotFindObject.SetActive(false);

                                    for (int i = 0; i < res.friends.Count; i++)
                                    {
                                        if (res.friends[i].userId.Equals(Com.Selreria.Game.Common.UserInfo.userId))
                                        {
                                            // A search that finds the player's own account shows a
                                            // message and adds no entry.
                                            Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.yourNickname"), false);
                                        }
                                        else if (string.IsNullOrEmpty(res.friends[i].state) || res.friends[i].state.Equals("None"))
                                        {
                                            // Only users with no relation (an empty or "None"
                                            // state) get an entry, and each new one is placed
                                            // first among ListPanel[1]'s children.
                                            NotFindObject.SetActive(false);
                                            FindScrollObject.SetActive(true);
                                            FriendFindPrefab Temp = Instantiate(ListPrefab[1]).GetComponent<FriendFindPrefab>();
                                            SelreriaChain.SetParent(Temp.gameObject, ListPanel[1], false);
                                            Temp.transform.SetAsFirstSibling();
                                            Temp.Friend_Popup = this;
                                            Temp.friend = res.friends[i];
                                            Temp.PrefabInit();
                                            Helper.FireBaseEvent("Friend_Find");
                                        }
                                        else if (res.friends[i].state.Equals("Request"))
                                        {
                                            // Users already requested or already friends get a
                                            // message instead of an entry.
                                            Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyRequested"), false);
                                        }
                                        else if (res.friends[i].state.Equals("Friend"))
                                        {
                                            Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyAFriend"), false);
                                        }
                                    }
                                    FindListHeight = 1f / (ListPanel[1].transform.childCount - 1);
                                }
                                else
                                {
                                    // An empty result list switches the sub-page to its not-found
                                    // view.
                                    FindScrollObject.SetActive(false);
                                    DefaltObject.SetActive(false);
                                    NotFindObject.SetActive(true);
                                }
                            }
                            else
                            {
                                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"),2);
                            }
                            // The input is cleared after every response, whether it succeeded or
                            // failed.
                            NicknameInputField.text = string.Empty;
                            res = null;
                    });
                }
                else
                {
                    // Reached for nicknames of 13 or more characters.
                    DefaltObject.SetActive(true);
                    NotFindObject.SetActive(false);
                    FindScrollObject.SetActive(false);
                }
            }
        });
    }

    void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }
        // The view stays hidden until a list response arrives, because TapShow is what turns it
        // back on.
        ViewObject.SetActive(false);
        FriendNotListText.enabled = false;
        RequestNotListText.enabled = false;
        // The popup always opens on the friend tab.
        ListTap(0);
    }

    public int GetTapPage()
    {
        return TapPage;
    }

    public void Request_FriendList()
    {
        // Resetting the threshold means any ShadowShowCheck call made while the request is pending
        // leaves the hidden shadow alone.
        ListHeight = 0f;
        FriendNotListText.enabled = false;
        ShadowObject.SetActive(false);
        // Deactivating the scroll here makes the activeInHierarchy check in the callback pass, so
        // each load rebuilds the list from the top.
        verticleScroll[0].gameObject.SetActive(false);
        FriendValueText.text = string.Empty;
        Master.HttpGetSend<Com.Selreria.Game.MessageSet.RES_FriendList>("friend/" + Com.Selreria.Game.Common.UserInfo.userId, (Com.Selreria.Game.MessageSet.RES_FriendList res, int code) =>
        {
            if (code.Equals(200))
            {
                // The tutorial shows only when the server reports it as not done and the local
                // "Tutorial_Friend" key is empty.
                if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Friend")))
                {
                    Popup.Lobby.TuTorial_Manager.ShowTutorial(Com.Selreria.Game.Common.TUTORIAL.FRIEND,false);
                }
                isGiftAll = true;
                FriendContentList = res.friends;
                verticleScroll[0].totalNumberItem = FriendContentList.Count;
                FriendNotListText.enabled = verticleScroll[0].totalNumberItem < 1;

                if(!verticleScroll[0].gameObject.activeInHierarchy){
                    verticleScroll[0].scrollRect.verticalNormalizedPosition = 1f;
                    verticleScroll[0].gameObject.SetActive(verticleScroll[0].totalNumberItem > 0);
                    if(verticleScroll[0].totalNumberItem > 0){
                        verticleScroll[0].Setup(FriendContentList.Count);
                    }
                }
                // The loop stops at the first friend with time remaining, so isGiftAll ends false
                // if any friend has remainTime > 0.
                for (int i = 0; i < res.friends.Count; ++i)
                {
                    if (isGiftAll && res.friends[i].remainTime > 0)
                    {
                        isGiftAll = false;
                        break;
                    }
                }

                friendCount = res.friendCount;
                friendMaxCount = res.friendMaxCount;
                removeCount = res.friendRemoveCount;
                // Rich-text markup shows the current count in yellow and the rest in white, for
                // example "FRIEND : 5 / 30".
                FriendValueText.text = "<color=#FFFFFF>FRIEND : </color><color=#FED51B>" + friendCount.ToString() + "</color> <color=#FFFFFF>/</color> " + friendMaxCount.ToString();
                // For example, friendCount 5 gives 0.25, and friendCount 1 gives 1/0, which is
                // positive infinity, so the position never exceeds it. friendCount 0 gives -1,
                // which ShadowShowCheck ignores.
                ListHeight = 1f / (res.friendCount - 1);
                ShadowShowCheck();
                TapShow();
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"),2);
            }
            res = null;
        });
    }

    public void Request_RequestFriendList()
    {
        ListHeight = 0f;
        RequestNotListText.enabled = false;
        ShadowObject.SetActive(false);
        verticleScroll[1].gameObject.SetActive(false);
        FriendValueText.text = string.Empty;
        Master.HttpGetSend<Com.Selreria.Game.MessageSet.RES_RequestFriendList>("friend/request/" + Com.Selreria.Game.Common.UserInfo.userId, (Com.Selreria.Game.MessageSet.RES_RequestFriendList res, int code) =>
        {
            if (code.Equals(200))
            {
                RequestContentList = res.friends;
                verticleScroll[1].totalNumberItem = RequestContentList.Count;
                RequestNotListText.enabled = verticleScroll[1].totalNumberItem < 1;

                if(!verticleScroll[1].gameObject.activeInHierarchy){
                    verticleScroll[1].scrollRect.verticalNormalizedPosition = 1f;
                    verticleScroll[1].gameObject.SetActive(verticleScroll[1].totalNumberItem > 0);
                    if(verticleScroll[1].totalNumberItem > 0){
                        verticleScroll[1].Setup(RequestContentList.Count);
                    }
                }
                // This uses the same threshold rule as the friend list, but it is based on the
                // number of returned requests rather than a server count.
                ListHeight = 1f / (res.friends.Count - 1);
                ShadowShowCheck();
                TapShow();
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"),2);
            }
            res = null;
        });
    }

    public void ListRefresh()
    {
        // Reloads whichever tab is currently selected.
        ListTap(TapPage);
    }

    public void ListTap(int num)
    {
        TapPage = num;
        if (TapPage.Equals(0))
        {
            Request_FriendList();
        }
        else if (TapPage.Equals(1))
        {
            Request_RequestFriendList();
        }
    }

    private void TapShow()
    {
        // Hides the alarm badge of the tab being shown.
        AlramObject[TapPage].SetActive(false);
        // Both pages and tabs are set to off first and then the selected one is switched on, so
        // only one page is ever visible.
        FriendPage.SetActive(false);
        RequestPage.SetActive(false);
        FriendTapImage.sprite = TapOffSprite;
        RequestTapImage.sprite = TapOffSprite;
        FriendTapText.color = tapOffColor;
        RequestTapText.color = tapOffColor;
        GiftAllButton.gameObject.SetActive(false);

        if (TapPage.Equals(0))
        {
            FriendPage.SetActive(true);
            FriendTapImage.sprite = TapOnSprite;
            FriendTapText.color = Color.white;
            // The gift-all button appears only on the friend tab.
            GiftAllButton.gameObject.SetActive(true);
        }
        else if (TapPage.Equals(1))
        {
            RequestPage.SetActive(true);
            RequestTapImage.sprite = TapOnSprite;
            RequestTapText.color = Color.white;
        }

        ViewObject.SetActive(true);
    }

    public void FindFriendClick()
    {
        NicknameInputField.text = string.Empty;
        // Both panels are cleared so the sub-page opens with no old entries.
        SelreriaChain.Clear(ListPanel[0]);
        SelreriaChain.Clear(ListPanel[1]);

        DefaltObject.SetActive(true);
        NotFindObject.SetActive(false);
        FindScrollObject.SetActive(false);

        // Loads featured users before the sub-page is opened.
        FriendFind();
        Popup.SubPopupOpen(FindFriendPage);
    }

    public void SendAllGift()
    {
        Popup.ButtonSoundPlay();
        // The button stays disabled while the request is pending and is re-enabled on any
        // response, which blocks repeated sends.
        GiftAllButton.SetButton(false);
        MasterAgent.Instance.HttpPutSend<Com.Selreria.Game.MessageSet.RES_FriendSendGift>("friend/giftAll/" + Com.Selreria.Game.Common.UserInfo.userId, (Com.Selreria.Game.MessageSet.RES_FriendSendGift res, int code) =>
        {
            GiftAllButton.SetButton(true);

            if (code.Equals(200))
            {
                if (res.result.Equals("OK"))
                {
                    // On success the friend list is reloaded, so remainTime values and isGiftAll
                    // are recomputed from the server.
                    Request_FriendList();
                }
                else if (res.result.Equals("NOT_FOUNDFRIEND"))
                {
                    // Two spellings of the not-found result are handled, each with its own
                    // localized key; other results and non-200 codes show nothing.
                    PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.notFoundFriend"), false);

                }
                else if (res.result.Equals("NOT_FOUND_FRIEND"))
                {
                    PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.NOT_FOUND_FRIEND"), false);
                }
                else if (res.result.Equals("NOT_READY_VITAMIN"))
                {
                    PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.NOT_READY_VITAMIN"), false);
                }
            }
            res = null;
        });
    }

    public void FriendFind()
    {
        // Empty input clears the featured panel, and otherwise the search panel is cleared. In
        // both cases Request_FriendFind then adds featured entries to ListPanel[0].
        if (string.IsNullOrEmpty(NicknameInputField.text) || NicknameInputField.text.Length < 1)
        {
            SelreriaChain.Clear(ListPanel[0]);
        }
        else
        {
            SelreriaChain.Clear(ListPanel[1]);
        }

        Request_FriendFind();
    }

    public void FriendFindRefresh()
    {
        // Disabled until the response callback re-enables it, whatever the status code.
        RefreshButton.interactable = false;
        SelreriaChain.Clear(ListPanel[0]);
        Request_FriendFind();
    }

    private void Request_FriendFind()
    {
        FeaturedListHeight = 0f;
        FeaturedShadowObject.SetActive(false);
        // Uses the same endpoint as the nickname search, but without the nickname segment.
        Master.HttpGetSend<Com.Selreria.Game.MessageSet.RES_FriendFind>("friend/find/" + Com.Selreria.Game.Common.UserInfo.userId, (Com.Selreria.Game.MessageSet.RES_FriendFind res, int code) =>
        {
            RefreshButton.interactable = true;
            if (code.Equals(200))
            {
                if (res.friends.Count > 0)
                {
                    FriendFeaturedPrefab Temp = null;
                    for (int i = 0; i < res.friends.Count; i++)
                    {
                        if (res.friends[i].userId.Equals(Com.Selreria.Game.Common.UserInfo.userId))
                        {
                            // The player's own account is skipped silently here, unlike in the
                            // nickname search.
                            continue;
                        }
                        else if (string.IsNullOrEmpty(res.friends[i].state) || res.friends[i].state.Equals("None"))
                        {
                            Temp = Instantiate(ListPrefab[0]).GetComponent<FriendFeaturedPrefab>();
                            SelreriaChain.SetParent(Temp.gameObject, ListPanel[0], false);
                            Temp.transform.SetAsFirstSibling();
                            Temp.Friend_Popup = this;
                            Temp.friend = res.friends[i];
                            Temp.PrefabInit();
                        }
                        else if (res.friends[i].state.Equals("Request"))
                        {
                            Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyRequested"), false);
                        }
                        else if (res.friends[i].state.Equals("Friend"))
                        {
                            Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyAFriend"), false);
                        }
                    }

                    // For example, 4 child entries give 1/3, while a single child gives 1/0, which
                    // is infinity, so the featured shadow never shows.
                    FeaturedListHeight = 1f / (ListPanel[0].transform.childCount - 1);
                }
                else
                {
                    // An empty featured list shows the nickname-check message.
                    Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.nicknameCheck"), false);
                }
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"),2);
            }
            res = null;
        });
    }

    public void MessageButtonClick(Com.Selreria.Game.MessageSet.Friend friend){
        // The target friend is set before opening, so the message popup already has it when shown.
        messageSendFindPopup.friend = friend;
        Popup.PopupOpen(messageSendFindPopup.gameObject,false);
    }

    public void SearchingStop()
    {
        // DOKill(true) completes running tweens before killing them, and the rotations are then
        // zeroed so the next search starts from rest.
        SearchingRect1.DOKill(true);
        SearchingRect2.DOKill(true);
        SearchingRect1.localRotation = Quaternion.Euler(0, 0, 0);
        SearchingRect2.localRotation = Quaternion.Euler(0, 0, 0);
        SearchingObject.SetActive(false);
        StopCoroutine("Searching");
    }

    IEnumerator Searching()
    {
        SearchingObject.SetActive(true);
        // This changes DOTween's global default ease, so any later tween created without an
        // explicit ease also becomes linear.
        DG.Tweening.DOTween.defaultEaseType = Ease.Linear;
        // Waits one frame before the first rotation starts.
        yield return 0;

        // Loops while this GameObject is active; SearchingStop normally ends it earlier.
        while (this.gameObject.activeSelf)
        {
            // The legs alternate, each over 2.5 seconds: from rest, rect1 turns to 180 and rect2
            // to -360, and from 180, rect1 turns on to 360 and rect2 to -720.
            if (SearchingRect1.localRotation != Quaternion.Euler(0, 0, 180))
            {
                SearchingRect2.DORotate(new Vector3(0, 0, -360), 2.5F, RotateMode.Fast);
                SearchingRect1.DORotate(new Vector3(0, 0, 180), 2.5F, RotateMode.Fast);
            }
            else
            {
                SearchingRect2.DORotateQuaternion(Quaternion.Euler(0, 0, -720), 2.5F);
                SearchingRect1.DORotateQuaternion(Quaternion.Euler(0, 0, 360), 2.5F);
            }
            yield return new WaitForSeconds(2.5f);

            // After the second leg, rect1 sits at 360, which equals zero rotation, so both are
            // zeroed and the next pass runs the first leg again.
            if (SearchingRect1.localRotation != Quaternion.Euler(0, 0, 180))
            {
                SearchingRect1.localRotation = Quaternion.Euler(0, 0, 0);
                SearchingRect2.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }

    public void ShadowShowCheck()
    {
        // With the find sub-page closed, the shadow follows the current tab's scroll; with it
        // open, the shadow follows the featured scroll.
        if(!FindFriendPage.activeSelf){
            // Needs a visible scrollbar and a positive threshold; otherwise the shadow keeps its
            // current state.
            if(verticleScroll[TapPage].scrollRect.verticalScrollbar.gameObject.activeSelf && ListHeight > 0f)
            {
                // verticalNormalizedPosition is 1 at the top and 0 at the bottom, so the shadow
                // shows until the list is scrolled past the threshold. For example, with
                // ListHeight 0.25, a position of 0.6 shows it and 0.2 hides it.
                ShadowObject.SetActive(verticleScroll[TapPage].scrollRect.verticalNormalizedPosition > ListHeight);
            }
        }else{
            if(FeaturedListHeight > 0){
                FeaturedShadowObject.SetActive(FeaturedScrollRect.verticalNormalizedPosition > FeaturedListHeight);
            }
        }
    }
}
