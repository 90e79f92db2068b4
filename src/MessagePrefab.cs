/*
 * Fills one reused row of the message list and handles taps on it. Reload takes the Message at the
 * row index from the popup's MessageList and redraws it. The popup's TapPage decides the layout: 0
 * and 1 show the sender with a character image, while 2 and above show a title, a date and a
 * delete button. MessageDelete asks the server to delete the note and reloads tab 2 when it
 * succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using OneP.InfinityScrollView;
using Com.Selreria.Game.MessageSet;

public class MessagePrefab : InfinityBaseItem
{
    public MessagePopup Message_Popup;
    public RectTransform ObjectRect;
    public LayoutElement layoutElement;
    public Image CharacterImage;
    public RectTransform CharacterImageRect;
    public Text NicknameText;
    public Text DateText;
    public Text ContentText;
    public GameObject MoreObject;
    public ButtonPress DeleteButton;
    [HideInInspector]
    public Message message;

    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);
        // Indexes past the end of MessageList leave the row showing its previous message.
        if (Message_Popup != null && Message_Popup.MessageList.Count > Index)
        {
            message = Message_Popup.MessageList[Index];
            PrefabInit();
        }
    }

    public void PrefabInit()
    {
        System.DateTime targetDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // Uses the same conversion as the gift rows: milliseconds divided by 1000, turned into a
        // UTC date, then moved nine hours forward.
        targetDate = targetDate.AddSeconds((double)(message.getDate / 1000)).AddHours(9);
        if (Message_Popup.TapPage < 2)
        {
            // The placeholder is set first, so a reused row never keeps another sender's character
            // when this message has none.
            CharacterImage.sprite = Message_Popup.NoImageSprite;
            if (message.userCharacter != null && !string.IsNullOrEmpty(message.userCharacter.characterName))
            {
                Helper.CharacterChange(CharacterImage, CharacterImageRect, message.userCharacter.characterName);
            }
            NicknameText.text = "<color=#FED51B>" + message.senderNickname + "</color> (" + targetDate.Month.ToString("D2") + " - " + targetDate.Day.ToString("D2") + " - " + targetDate.Year + ")";
        }
        else
        {
            DeleteButton.SetButton(true);
            NicknameText.text = message.title;
            DateText.text = "(" + targetDate.Month.ToString("D2") + " - " + targetDate.Day.ToString("D2") + " - " + targetDate.Year + ")";
        }
        ContentText.text = message.content.ToString();

        // More shows when the text needs more height than the box has, or when its one-line width
        // is over twice the box width. For example, a 300-wide box with preferredWidth 700 gives
        // 2.33 and shows More.
        if (ContentText.rectTransform.rect.height < ContentText.preferredHeight || ContentText.preferredWidth / ContentText.rectTransform.rect.width > 2f)
        {
            MoreObject.SetActive(true);
        }
        else
        {
            MoreObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    public void PrefabClick()
    {
        // The sender fields of the message are copied into a Friend, so the detail popups can show
        // and reply to its author.
        Friend tempFriend = new Friend();
        tempFriend.userId = message.senderId;
        tempFriend.userLevel = message.senderLevel;
        tempFriend.userGrade = message.userGrade;
        tempFriend.iconCount = message.iconCount;
        tempFriend.userNickname = message.senderNickname;
        tempFriend.userCharacter = message.userCharacter;
        // Only tabs 0 and 1 open a detail popup; on other tabs the click does nothing.
        if (Message_Popup.TapPage.Equals(0))
        {
            Message_Popup.MessageReceive_Popup.ContentText.text = message.content;
            Message_Popup.MessageReceive_Popup.friend = tempFriend;
            Message_Popup.Popup.PopupOpen(Message_Popup.MessageReceive_Popup.gameObject);
        }
        else if (Message_Popup.TapPage.Equals(1))
        {
            Message_Popup.MessageSent_Popup.ContentText.text = message.content;
            Message_Popup.MessageSent_Popup.friend = tempFriend;
            Message_Popup.Popup.PopupOpen(Message_Popup.MessageSent_Popup.gameObject);
        }
    }

    public void ReplyClick()
    {
        Friend tempFriend = new Friend();
        tempFriend.userId = message.senderId;
        tempFriend.userLevel = message.senderLevel;
        tempFriend.userGrade = message.userGrade;
        tempFriend.iconCount = message.iconCount;
        tempFriend.userNickname = message.senderNickname;
        tempFriend.userCharacter = message.userCharacter;
        Message_Popup.SendPopupOpen(tempFriend);
    }

    public void ProfileShow()
    {
        Helper.ProfileShow(message.senderId);
    }

    public void MessageDelete()
    {
        PopupManager.Instance.TouchBlockEnable();
        MasterAgent.Instance.HttpDeleteSend<RES_MessageDelete>("message/system/" + UserInfo.userId + "/" + message.noteId, delegate (RES_MessageDelete res, int code)
        {
            // The touch block opened before the request is closed on every response, whatever the
            // status code.
            PopupManager.Instance.PopupClose(PopupManager.Instance.TouchBlockObject);
            if (code.Equals(200))
            {
                // Only an OK result reloads the list through ListTap(2). Other results leave the
                // row on screen.
                if (res.result.Equals("OK"))
                {
                    Message_Popup.ListTap(2);
                }
            }
            else
            {
                MasterAgent.Instance.Log(" === RankingNextQuiz 실패 === ");
            }
        });
    }
}
