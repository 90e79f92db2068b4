/*
 * Displays one friend in a recycled infinity-scroll list and handles gifting, messaging, profile
 * and removal for that friend. Reload binds the row to Friend_Popup.FriendContentList at its index
 * and calls PrefabInit. PrefabInit draws the row and, while a gift is on cooldown, starts the
 * CheckTimer countdown and the colon effect. The countdown writes friend.remainTime back each
 * frame, so the shared Friend record carries the cooldown across row recycling and re-enabling.
 * SendGift starts a new cooldown, and CheckTimer re-enables gifting when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using OneP.InfinityScrollView;
using I2.Loc;
using System;

public class FriendPrefab : InfinityBaseItem {

    public Image BGImage;
    public Image CharacterImage;
    public RectTransform CharacterImageRect;
    public LevelPrefab Level_Prefab;
    public Text UserLevelText;
    public Text NicknameText;
    public Text LastLoginText;
    public Button SendGiftButton;
    public Image GiftIconImage;
    public GameObject RemainObject;
    public Text RemainText;
    public GameObject RemainColonObject;
    public Button RemoveButton;
    public Sprite GiftOnSprite;
    public Sprite GiftOffSprite;
    public ButtonPress Button_Press;
    public FriendPopup Friend_Popup;
    [HideInInspector]
    public Friend friend;
    /// <summary>
    /// Handle of the Helper.ColonEffect coroutine, kept so it can be stopped before a new one
    /// starts; CheckTimer is stopped by its string name instead.
    /// </summary>
    private Coroutine CloneCoroutine;

    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);

        // Rows are reused for different indices; when the index is past the end of the list, the
        // row keeps showing its old data.
        if (Friend_Popup != null && Friend_Popup.FriendContentList.Count > Index)
        {
            friend = Friend_Popup.FriendContentList[Index];
            PrefabInit();
        }
    }

    /// <summary>
    /// Unity stops a MonoBehaviour's coroutines when its GameObject is deactivated. On re-enable,
    /// the countdown and the colon effect are restarted from friend.remainTime, which CheckTimer
    /// keeps current.
    /// </summary>
    private void OnEnable()
    {
        if (friend != null)
        {
            if (!friend.isSendGift)
            {
                StopCoroutine("CheckTimer");
                if (CloneCoroutine != null)
                {
                    StopCoroutine(CloneCoroutine);
                }
                StartCoroutine("CheckTimer", friend.remainTime);
                CloneCoroutine = StartCoroutine(Helper.ColonEffect(RemainColonObject));
            }
        }
    }

    public void PrefabInit()
    {
        CharacterImage.sprite = Friend_Popup.NoImageSprite;
        if (friend.userCharacter != null && !string.IsNullOrEmpty(friend.userCharacter.characterName))
        {
            Helper.CharacterChange(CharacterImage, CharacterImageRect, friend.userCharacter.characterName);
        }
        NicknameText.text = friend.userNickname;
        Level_Prefab.SetLevel(friend.userGrade, friend.iconCount, false, false);
        // Online rows move to the top of their parent and offline rows on gift cooldown move to
        // the bottom; offline rows that can receive a gift keep their position.
        if (friend.isOnline)
        {
            BGImage.sprite = Friend_Popup.OnlineSprite;
            NicknameText.color = Friend_Popup.DefaultNameColor;
            Level_Prefab.SetWhite();
            LastLoginText.text = "Online";
            LastLoginText.color = Friend_Popup.OnlineColor;
            transform.SetAsFirstSibling();
        }
        else
        {
            BGImage.sprite = Friend_Popup.OfflineSprite;
            NicknameText.color = Helper.DisableColor;
            Level_Prefab.SetGray();
            Helper.LastTimeCheck(friend.lastLoginDate, LastLoginText);
            LastLoginText.color = Helper.DisableColor;
            if (!friend.isSendGift)
            {
                transform.SetAsLastSibling();
            }
        }
        // isSendGift true means a gift can be sent now; false means the cooldown in remainTime is
        // running.
        SendGiftButton.interactable = friend.isSendGift;
        RemainObject.SetActive(!friend.isSendGift);
        // Both coroutines are stopped before any restart, so repeated PrefabInit calls do not
        // leave two countdowns running on this row.
        StopCoroutine("CheckTimer");
        if (CloneCoroutine != null)
        {
            StopCoroutine(CloneCoroutine);
        }
        if (friend.isSendGift)
        {
            Button_Press.buttonObject.anchoredPosition = Vector2.zero;
            SendGiftButton.image.sprite = GiftOnSprite;
            GiftIconImage.color = Color.white;
        }
        else
        {
            Button_Press.buttonObject.anchoredPosition = Button_Press.downVector;
            SendGiftButton.image.sprite = GiftOffSprite;
            GiftIconImage.color = Helper.DisableColor;
            // A coroutine cannot be started on an inactive GameObject; in that case OnEnable
            // starts the countdown later.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("CheckTimer", friend.remainTime);
                CloneCoroutine = StartCoroutine(Helper.ColonEffect(RemainColonObject));
            }
        }
    }

    /// <summary>
    /// Formats an elapsed time of about checkTime seconds as whole days, hours or minutes using
    /// integer division. For example, 7200 gives 7200/86400 = 0 days, then 7200/3600 = 2, so "2
    /// Hour ago"; 90 gives "1 Min ago".
    /// </summary>
    public void LastTimeCheck(double checkTime)
    {
        DateTime checkTimeData = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        checkTimeData = checkTimeData.AddSeconds(checkTime * 1000).AddHours(9);

        TimeSpan checkTimeSpan = DateTime.UtcNow.AddHours(9) - DateTime.UtcNow.AddHours(9).AddSeconds(checkTime * -1);
        long period = (long)checkTimeSpan.TotalSeconds;
        if (period / 86400 > 0)
        {
            LastLoginText.text = (period / 86400).ToString() + " Day ago";
        }
        else if (period / 3600 > 0)
        {
            LastLoginText.text = (period / 3600).ToString() + " Hour ago";
        }
        else
        {
            LastLoginText.text = (period / 60).ToString() + " Min ago";
        }
    }

    public void SendGift()
    {
        MasterAgent.Instance.ButtonSoundPlay();
        // Disabled during the request and re-enabled on any response; an OK result then disables
        // it again for the cooldown.
        SendGiftButton.interactable = false;
        MasterAgent.Instance.HttpPutSend<RES_FriendSendGift>("friend/gift/" + UserInfo.userId + "/" + friend.userId, (res, code) =>
        {
            SendGiftButton.interactable = true;
            if (code.Equals(200))
            {
                if (res.result.Equals("OK"))
                {
                    SendGiftButton.interactable = false;
                    // Starts a one-day cooldown of 86400 seconds; PrefabInit below restarts
                    // CheckTimer from that value.
                    friend.isSendGift = false;
                    friend.remainTime = 86400;
                    Button_Press.buttonObject.anchoredPosition = Button_Press.downVector;
                    SendGiftButton.image.sprite = GiftOffSprite;
                    RemainObject.SetActive(true);
                    RemainText.text = string.Empty;
                    GiftIconImage.color = Helper.DisableColor;
                    PrefabInit();
                    PopupManager.Instance.CustomPopupOpenNone(ScriptLocalization.Get("friend.sendGiftSuccess"), 1, false);
                }
                else if (res.result.Equals("NOT_FOUNDFRIEND"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.notFoundFriend"), false);
                    Destroy(gameObject);
                }
                else if (res.result.Equals("NOT_FOUND_FRIEND"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.NOT_FOUND_FRIEND"), false);
                }
                else if (res.result.Equals("NOT_READY_VITAMIN"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.NOT_READY_VITAMIN"), false);
                }
            }
            res = null;
        });
    }

    public void Message()
    {
        Friend_Popup.MessageButtonClick(friend);
    }


    public void Remove()
    {
        // A limit message replaces the confirmation once removeCount is above 10, that is from 11
        // on.
        if (Friend_Popup.removeCount > 10)
        {
            PopupManager.Instance.CustomPopupOpen(string.Format(ScriptLocalization.Get("friend.friendRemoveCount"), friend.userNickname), false, POPUP_TYPE.OK_ONLY);
        }
        else
        {
            PopupManager.Instance.CustomPopupOpen(string.Format(ScriptLocalization.Get("friend.friendRemove"), friend.userNickname), false, POPUP_TYPE.YES_NO, () => {
                RemoveOk();
            });
        }
    }

    private void RemoveOk()
    {
        // Any 200 status refreshes the whole list, whatever result the response carries.
        MasterAgent.Instance.HttpDeleteSend<RES_FriendDelete>("friend/" + UserInfo.userId + "/" + friend.userId, (res, code) =>
        {
            if (code.Equals(200))
            {
                Friend_Popup.ListRefresh();
            }
            res = null;
        });
    }

    public void ProfileShow()
    {
        Helper.ProfileShow(friend.userId);
    }

    /// <summary>
    /// Counts checkTimer seconds down by Time.deltaTime each frame, mirroring the value into
    /// friend.remainTime. The text changes only when the whole-second value changes. For example,
    /// 3725.4 gives hour 1 and min 2, so "01  02"; below an hour it shows minutes and seconds
    /// instead. At zero or below it marks the gift as sendable and restores the button's active
    /// look.
    /// </summary>
    IEnumerator CheckTimer(double checkTimer)
    {
        int sec = -1;
        while (checkTimer > 0)
        {
            checkTimer -= Time.deltaTime;
            friend.remainTime = (long)checkTimer;

            if (!sec.Equals((int)checkTimer % 60))
            {
                sec = (int)checkTimer % 60;
                int min = (int)((checkTimer / 60) % 60);
                int hour = (int)((checkTimer / (60 * 60)));
                if (hour > 0)
                {
                    RemainText.text = string.Format("{0:D2}  {1:D2}", hour, min);
                }
                else
                {
                    RemainText.text = string.Format("{0:D2}  {1:D2}", min, sec);
                }
            }

            yield return 0;
        }

        friend.isSendGift = true;
        SendGiftButton.interactable = true;
        RemainObject.SetActive(false);
        Button_Press.buttonObject.anchoredPosition = Vector2.zero;
        SendGiftButton.image.sprite = GiftOnSprite;
        GiftIconImage.color = Color.white;
    }
}
