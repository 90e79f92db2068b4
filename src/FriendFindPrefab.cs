/*
 * Shows one search result for a player, with portrait, level, nickname and online status, and
 * sends a friend request to that player. The owner sets friend and Friend_Popup before PrefabInit.
 * A successful request removes the item and switches the popup from the search results back to its
 * default view.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using System;

public class FriendFindPrefab : MonoBehaviour {

    public Image BGImage;
    public Image characterImage;
    public RectTransform CharacterImageRect;
    public LevelPrefab Level_Prefab;
    public Text UserLevelText;
    public Text nicknameText;
    public Text LastLoginText;
    public Button RequestButton;
    public Sprite onlineSprite;
    public Sprite offlineSprite;
    public Sprite noImageSprite;

    [HideInInspector]
    public FriendPopup Friend_Popup;
    [HideInInspector]
    public FriendFind friend;
    private long lastTime;
    private System.TimeSpan ts;

    public void PrefabInit()
    {
        this.name = friend.userId.ToString();
        characterImage.sprite = noImageSprite;
        // Without a character name the no-image sprite stays; otherwise Helper.CharacterChange
        // sets both the sprite and its rect.
        if (friend.userCharacter != null && !string.IsNullOrEmpty(friend.userCharacter.characterName))
        {
            Helper.CharacterChange(characterImage, CharacterImageRect, friend.userCharacter.characterName);
        }
        nicknameText.text = friend.userNickname;
        Level_Prefab.SetLevel(friend.userGrade, friend.iconCount, false, false);
        // Online players keep the BGImage sprite and text colors from the prefab and get a white
        // level. Offline players get the offline background, disabled colors, a gray level and a
        // last-login text from Helper.LastTimeCheck.
        if (friend.isOnline)
        {
            LastLoginText.text = "Online";
            Level_Prefab.SetWhite();
        }
        else
        {
            BGImage.sprite = offlineSprite;
            nicknameText.color = Helper.DisableColor;
            Helper.LastTimeCheck(friend.lastLoginDate, LastLoginText);
            LastLoginText.color = Helper.DisableColor;
            Level_Prefab.SetGray();
        }
    }

    public void Request()
    {
        MasterAgent.Instance.ButtonSoundPlay();
        // On 200 only OK changes the view. The other known codes show their messages, and unknown
        // codes show nothing.
        MasterAgent.Instance.HttpPutSend<RES_RequestFriend>("friend/" + UserInfo.userId + "/" + friend.userId, (res, code) =>
        {
            if (code.Equals(200))
            {
                if (res.result.Equals("OK"))
                {
                    // Hides the popup's find scroll and shows its default object, returning the
                    // popup to its non-search view.
                    Destroy(this.gameObject);
                    Friend_Popup.FindScrollObject.SetActive(false);
                    Friend_Popup.DefaltObject.SetActive(true);
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.requestSuccess"), false);
                }
                else if (res.result.Equals("FriendMax"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.friendMax"), false);
                }
                else if (res.result.Equals("OtherFriendMax"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.otherFriendMax"), false);
                }
                else if (res.result.Equals("AlreadyRequest"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.alreadyRequested"), false);
                }
                else if (res.result.Equals("AlreadyFriend"))
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.alreadyAFriend"), false);
                }
            }
            else
            {
                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), false);
            }
            res = null;
        });
    }

    public void ProfileShow()
    {
        Helper.ProfileShow(friend.userId);
    }
}
