/*
 * Shows messages in three tabs (received, sent and system) that share one MessageList and use
 * TapPage to pick their scroll view, page, empty-list text and scroll bar. ListTap records the
 * tab, disables all three tab buttons and starts that tab's request. The reply re-enables the
 * other two buttons, refills MessageList, sizes that tab's scroll and calls TapShow to switch
 * pages and tab styling. Sent and system entries are copied into Message objects so every tab can
 * use the same list.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    [HideInInspector]
    public int TapPage = -1;

    private MasterAgent Master;
    public PopupManager Popup;
    public GameObject ViewObject;

    public GameObject ReceivePage;

    public GameObject SendPage;

    public GameObject SystemPage;

    public Text ReceiveNotListText;

    public Text SendNotListText;

    public Text SystemNotListText;

    [HideInInspector]
    public List<Message> MessageList = new List<Message>();

    public Button ReceiveTapButton;

    public Button SendTapButton;

    public Button SystemTapButton;

    public Text ReceiveTapText;

    public Text SendTapText;

    public Text SystemTapText;

    /// <summary>
    /// One indicator per tab, hidden when that tab is shown.
    /// </summary>
    public GameObject[] AlramObject;

    public Sprite TapOnSprite;
    public Sprite TapOffSprite;
    private Color tapOffColor = new Color(0.22745098039215686f, 0.5843137254901961f, 0.8705882352941177f);
    public Sprite NoImageSprite;

    public MessageSendFindPopup MessageSendFind_Popup;

    public MessageReceivePopup MessageReceive_Popup;
    public MessageReceivePopup MessageSent_Popup;

    public OneP.InfinityScrollView.InfinityScrollView[] verticleScroll;

    public ScrollRect[] Scrolls;
    public GameObject[] ListScrollBars;
    public GameObject ShadowObject;
    /// <summary>
    /// Normalized scroll share of one item in the current tab, 1/(count-1); ListTap resets it to 0
    /// so shadow checks do nothing while a request is loading.
    /// </summary>
    private float ListHeight;

    private void Awake()
    {
        Master = MasterAgent.Instance;
        ReceiveNotListText.text = ScriptLocalization.Get("message.notReceiveList");
        SendNotListText.text = ScriptLocalization.Get("message.notSendList");
        SystemNotListText.text = ScriptLocalization.Get("message.notSystemList");
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        ViewObject.SetActive(false);

        ListTap(0);
    }

    /// <summary>
    /// Same test as ShadowShowCheck, but it reads the position from the Scrolls entry for the
    /// current tab.
    /// </summary>
    public void MoveCheck()
    {
        if (ListHeight>0 && ListScrollBars.Length > TapPage && ListScrollBars[TapPage].activeSelf)
        {
            ShadowObject.SetActive(Scrolls[TapPage].verticalNormalizedPosition > ListHeight);
        }
    }

    /**
    * 쪽지 리스트 받기
    */
    public void Request_MessageList()
    {
        ReceiveNotListText.enabled = false;
        SendNotListText.enabled = false;
        SystemNotListText.enabled = false;
        // Hidden before the request so that, in the reply, the activeInHierarchy test passes and
        // the scroll is reset and set up again.
        verticleScroll[TapPage].gameObject.SetActive(false);

        Master.HttpGetSend<RES_MessageList>("message/" + UserInfo.userId, (res, code) => {
            // Only the other two tab buttons are re-enabled, whether or not the request succeeded,
            // so the active tab's button stays off.
            SendTapButton.enabled = true;
            SystemTapButton.enabled = true;

            // The reply is used only if it succeeds and belongs to the current user; otherwise
            // only the tab buttons change and the list stays hidden.
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                // The tutorial is shown only when the server reports it unfinished and no
                // Tutorial_Message value is stored locally.
                if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Message")))
                {
                    Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.MESSAGE);
                }

                MessageList = res.list;

                verticleScroll[TapPage].totalNumberItem = MessageList.Count;

                // All three empty-list texts follow this one count, since only the active page is
                // visible.
                ReceiveNotListText.enabled = verticleScroll[TapPage].totalNumberItem < 1;
                SendNotListText.enabled = verticleScroll[TapPage].totalNumberItem < 1;
                SystemNotListText.enabled = verticleScroll[TapPage].totalNumberItem < 1;

                if (verticleScroll[TapPage].gameObject.activeInHierarchy == false)
                {
                    verticleScroll[TapPage].scrollRect.verticalNormalizedPosition = 1;
                    verticleScroll[TapPage].gameObject.SetActive(verticleScroll[TapPage].totalNumberItem > 0);
                    if (verticleScroll[TapPage].totalNumberItem > 0)
                    {
                        verticleScroll[TapPage].Setup(MessageList.Count);
                    }
                }

                // With 11 messages this is 0.1, one item's share of the scrollable range.
                ListHeight = 1f / (MessageList.Count - 1);

                TapShow();
            }

            res = null;
        });
    }

    /**
    * 쪽지 보낸리스트 받기
    */
    public void Request_MessageSendList()
    {
        Master.HttpGetSend<RES_MessageSendList>("message/send/list/" + UserInfo.userId, (res, code) => {
            ReceiveTapButton.enabled = true;
            SystemTapButton.enabled = true;
            // Here the scroll is hidden only when the reply arrives, whereas the receive tab hides
            // it before sending.
            verticleScroll[TapPage].gameObject.SetActive(false);

            if (code.Equals(200))
            {
                // Cleared in place, so the list shared with the receive tab is refilled rather
                // than replaced.
                MessageList.RemoveRange(0, MessageList.Count);

                for (int i = 0; i < res.list.Count; i++)
                {
                    Message content = new Message();
                    content.noteId = res.list[i].noteId;
                    content.title = res.list[i].title;
                    content.content = res.list[i].content;
                    // Sent entries reuse the received layout: the send date goes into getDate and
                    // the receiver's id, level and nickname go into the sender fields, so the
                    // cells show the other party.
                    content.getDate = res.list[i].sendDate;
                    content.senderId = res.list[i].receiverId;
                    content.senderLevel = res.list[i].receiverLevel;
                    content.userGrade = res.list[i].userGrade;
                    content.iconCount = res.list[i].iconCount;
                    content.senderNickname = res.list[i].receiverNickname;
                    content.userCharacter = res.list[i].userCharacter;

                    MessageList.Add(content);
                }
                verticleScroll[TapPage].totalNumberItem = MessageList.Count;

                SendNotListText.enabled = verticleScroll[TapPage].totalNumberItem < 1;

                if (verticleScroll[TapPage].gameObject.activeInHierarchy == false)
                {
                    verticleScroll[TapPage].scrollRect.verticalNormalizedPosition = 1;
                    verticleScroll[TapPage].gameObject.SetActive(verticleScroll[TapPage].totalNumberItem > 0);
                    if (verticleScroll[TapPage].totalNumberItem > 0)
                    {
                        verticleScroll[TapPage].Setup(MessageList.Count);
                    }
                }

                ListHeight = 1f / (MessageList.Count - 1);

                TapShow();

            }

            res = null;
        });
    }

    /**
    * 쪽지 시스템리스트 받기
    */
    public void Request_MessageSystemList()
    {
        Master.HttpGetSend<RES_MessageSystemList>("message/system/list/" + UserInfo.userId, (res, code) => {
            ReceiveTapButton.enabled = true;
            SendTapButton.enabled = true;
            verticleScroll[TapPage].gameObject.SetActive(false);

            if (code.Equals(200))
            {
                MessageList.RemoveRange(0, MessageList.Count);

                for (int i = 0; i < res.list.Count; i++)
                {
                    Message content = new Message();
                    // System entries carry only id, title, content and date; their sender fields
                    // keep their defaults.
                    content.noteId = res.list[i].noteId;
                    content.title = res.list[i].title;
                    content.content = res.list[i].content;
                    content.getDate = res.list[i].getDate;

                    MessageList.Add(content);
                }
                verticleScroll[TapPage].totalNumberItem = MessageList.Count;

                SystemNotListText.enabled = verticleScroll[TapPage].totalNumberItem < 1;

                if (verticleScroll[TapPage].gameObject.activeInHierarchy == false)
                {
                    verticleScroll[TapPage].scrollRect.verticalNormalizedPosition = 1;
                    verticleScroll[TapPage].gameObject.SetActive(verticleScroll[TapPage].totalNumberItem > 0);
                    if (verticleScroll[TapPage].totalNumberItem > 0)
                    {
                        verticleScroll[TapPage].Setup(MessageList.Count);
                    }
                }

                ListHeight = 1f / (MessageList.Count - 1);

                TapShow();
            }

            res = null;
        });
    }

    public void ListTap(int page)
    {
        // Set before the request so the reply callbacks index the per-tab arrays with the new tab.
        TapPage = page;

        ListHeight = 0;
        // All tab buttons stay off while a request is pending, so a second tab cannot start a
        // request before this one answers.
        ReceiveTapButton.enabled = false;
        SendTapButton.enabled = false;
        SystemTapButton.enabled = false;

        if (TapPage.Equals(0))
        {
            Request_MessageList();
        }
        else if (TapPage.Equals(1))
        {
            Request_MessageSendList();
        }
        else if (TapPage.Equals(2))
        {
            Request_MessageSystemList();
        }
    }

    private void TapShow()
    {
        AlramObject[TapPage].SetActive(false);

        // Hidden first; ShadowShowCheck at the end turns it back on if the new tab's scroll
        // position calls for it.
        ShadowObject.SetActive(false);

        ReceivePage.SetActive(false);
        SendPage.SetActive(false);
        SystemPage.SetActive(false);

        ReceiveTapButton.image.sprite = TapOffSprite;
        SendTapButton.image.sprite = TapOffSprite;
        SystemTapButton.image.sprite = TapOffSprite;

        ReceiveTapText.color = tapOffColor;
        SendTapText.color = tapOffColor;
        SystemTapText.color = tapOffColor;

        if (TapPage.Equals(0))
        {
            ReceivePage.SetActive(true);
            ReceiveTapButton.image.sprite = TapOnSprite;
            ReceiveTapText.color = Color.white;
        }
        else if (TapPage.Equals(1))
        {
            SendPage.SetActive(true);
            SendTapButton.image.sprite = TapOnSprite;
            SendTapText.color = Color.white;
        }
        else if (TapPage.Equals(2))
        {
            SystemPage.SetActive(true);
            SystemTapButton.image.sprite = TapOnSprite;
            SystemTapText.color = Color.white;
        }

        ViewObject.SetActive(true);

        ShadowShowCheck();
    }

    /// <summary>
    /// Passes null, so the find popup opens without a preset friend.
    /// </summary>
    public void SendPopupOpen()
    {
        SendPopupOpen(null);
    }

    public void SendPopupOpen(Friend friend = null)
    {
        Master.ButtonSoundPlay();

        // A null argument clears any friend left over from an earlier reply.
        MessageSendFind_Popup.friend = friend;

        Popup.PopupOpen(MessageSendFind_Popup.gameObject, false);
    }

    public void ShadowShowCheck()
    {
        if (ListHeight > 0 && ListScrollBars.Length > TapPage && ListScrollBars[TapPage].activeSelf)
        {
            // Example: with ListHeight 0.1 the shadow shows while the normalized position is above
            // 0.1 (1 is the top) and hides near the bottom.
            ShadowObject.SetActive(verticleScroll[TapPage].scrollRect.verticalNormalizedPosition > ListHeight);
        }
    }
}
