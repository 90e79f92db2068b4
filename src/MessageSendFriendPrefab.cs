/*
 * Builds and handles one friend row in the message-send search popup. PrefabInit fills the row
 * from the friend data and shows the selection marker when the popup's chosen friend equals this
 * row's friend. FriendSelect copies this friend into the popup, hides the search results, shows
 * the selected view and sets the send button. PrefabInit dereferences both messageSendFindPopup
 * and friend, which are hidden from the inspector, so both must be assigned before it runs.
 */
using Com.Selreria.Game.MessageSet;
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class MessageSendFriendPrefab : MonoBehaviour
{
    public Text nicknameText;
    public Image characterImage;
    public RectTransform CharacterImageRect;
    public Text userLevelText;
    public Text LastLoginText;
    public GameObject SelectFriendObject;

    [HideInInspector]
    public MessageSendFindPopup messageSendFindPopup;
    [HideInInspector]
    public Friend friend;

    public void PrefabInit()
    {
        // object.Equals tolerates null, so when the popup has no friend chosen yet the marker
        // stays hidden for this row.
        SelectFriendObject.SetActive(object.Equals(messageSendFindPopup.friend, friend));
        // Without a character, the image keeps whatever sprite and layout the prefab already had.
        if (friend.userCharacter != null)
        {
            Helper.CharacterLoad(characterImage, friend.userCharacter.characterName);
            // A failed load leaves the sprite null, and the Image is then disabled so it does not
            // draw as an empty box.
            characterImage.enabled = characterImage.sprite != null;
            // The two generic characters share a scale of 0.3 and one offset; every other name
            // uses a scale of 0.37 with a per-name offset.
            if (friend.userCharacter.characterName.Equals("male") || friend.userCharacter.characterName.Equals("female"))
            {
                CharacterImageRect.localScale = Vector2.one * 0.3f;
                CharacterImageRect.anchoredPosition = new Vector2(13, -68);
            }
            else
            {
                CharacterImageRect.localScale = Vector2.one * 0.37f;
                // Names not matched below still get the 0.37 scale but keep their current anchored
                // position.
                if (friend.userCharacter.characterName.Equals("Ryan"))
                {
                    CharacterImageRect.anchoredPosition = new Vector2(7, -82);
                }
                else if (friend.userCharacter.characterName.Equals("Dino-Ryan"))
                {
                    CharacterImageRect.anchoredPosition = new Vector2(13, -74);
                }
                else if (friend.userCharacter.characterName.Equals("Doctor-Ryan"))
                {
                    CharacterImageRect.anchoredPosition = new Vector2(2, -82);
                }
                else if (friend.userCharacter.characterName.Equals("Singer-Ryan"))
                {
                    CharacterImageRect.anchoredPosition = new Vector2(19, -82);
                }
            }
        }

        nicknameText.text = friend.userNickname;
        userLevelText.text = "Lv." + friend.userLevel.ToString();
        Helper.LastTimeCheck(friend.lastLoginDate, LastLoginText);
        // Online friends replace the last-login text set above with a fixed label.
        if (friend.isOnline)
        {
            LastLoginText.text = "Online";
        }
        else
        {
            Helper.LastTimeCheck(friend.lastLoginDate, LastLoginText);
            // Offline rows are shown in the disabled colour.
            LastLoginText.color = Helper.DisableColor;
        }
    }

    public void FriendSelect()
    {
        messageSendFindPopup.friend = friend;
        messageSendFindPopup.UserNameText.text = friend.userNickname;
        messageSendFindPopup.Level_Prefab.SetLevel(friend.userGrade, friend.iconCount, false, false);
        // This reuses the sprite the row already loaded, so the popup avatar matches the row
        // without a second load.
        messageSendFindPopup.UserImage.sprite = characterImage.sprite;
        messageSendFindPopup.UserImage.enabled = messageSendFindPopup.UserImage.sprite != null;
        SelreriaChain.SetActive(messageSendFindPopup.SearchResultRect, false);
        messageSendFindPopup.SelectViewObject.SetActive(true);
        messageSendFindPopup.CheckNickNameInput();
        // Choosing a friend alone does not enable sending; the message content field must also be
        // non-empty.
        messageSendFindPopup.SendButton.SetButton(!string.IsNullOrEmpty(messageSendFindPopup.ContentInputField.text));
    }
}
