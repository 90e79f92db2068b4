/*
 * Shows one suggested player with a character portrait, level badge and nickname, and lets the
 * viewer send that player a friend request. The owner assigns friend and Friend_Popup before
 * calling PrefabInit. Request sends a PUT for the current user and this player and removes the
 * item once the server accepts.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;

public class FriendFeaturedPrefab : MonoBehaviour {

    public Image characterImage;
    public RectTransform characterRect;
    public LevelPrefab Level_Prefab;
    public Text InfoText;
    public Button RequestButton;
    public Sprite NoCharacterSprite;

    [HideInInspector]
    public FriendPopup Friend_Popup;
    [HideInInspector]
    public FriendFind friend;
    private long lastTime;
    private System.TimeSpan ts;

    public void PrefabInit()
    {
        this.name = friend.userId.ToString();
        // The placeholder is set first so that a missing or empty characterName leaves it showing.
        characterImage.sprite = NoCharacterSprite;
        Level_Prefab.SetLevel(friend.userGrade, friend.iconCount, false, true);
        InfoText.text = friend.userNickname;
        if (friend.userCharacter != null && !string.IsNullOrEmpty(friend.userCharacter.characterName))
        {
            // male and female share one scale and position. The named characters use scale 0.4
            // with their own offsets. Sprite indices 0 to 5 of Lobby.CharacterSprites must follow
            // the order male, female, Dino-Ryan, Singer-Ryan, Ryan, Doctor-Ryan.
            if (friend.userCharacter.characterName.Equals("male") || friend.userCharacter.characterName.Equals("female"))
            {
                if (friend.userCharacter.characterName.Equals("male"))
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[0];
                }
                else
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[1];
                }
                characterRect.localScale = Vector2.one * 0.3f;
                characterRect.anchoredPosition = new Vector2(-36f, -76.6f);
            }
            else
            {
                characterRect.localScale = Vector2.one * 0.4f;
                if (friend.userCharacter.characterName.Equals("Dino-Ryan"))
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[2];
                    characterRect.anchoredPosition = new Vector2(-48f, -78f);
                }
                else if (friend.userCharacter.characterName.Equals("Singer-Ryan"))
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[3];
                    characterRect.anchoredPosition = new Vector2(-40.3f, -91.4f);
                }
                else if (friend.userCharacter.characterName.Equals("Ryan"))
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[4];
                    characterRect.anchoredPosition = new Vector2(-52.3f, -91.4f);
                }
                else if (friend.userCharacter.characterName.Equals("Doctor-Ryan"))
                {
                    characterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[5];
                    characterRect.anchoredPosition = new Vector2(-53.7f, -88f);
                }
                else
                {
                    // For an unrecognised name the placeholder sprite stays, and the 0.4 scale set
                    // before the checks is replaced by 0.3 with the male/female position.
                    characterRect.localScale = Vector2.one * 0.3f;
                    characterRect.anchoredPosition = new Vector2(-36f, -76.6f);
                }
            }
        }
    }

    /// <summary>
    /// The button is disabled while the request is pending and re-enabled when any response
    /// arrives, so a second tap cannot send a duplicate request.
    /// </summary>
    public void Request()
    {
        MasterAgent.Instance.ButtonSoundPlay();
        RequestButton.enabled = false;
        MasterAgent.Instance.HttpPutSend<RES_RequestFriend>("friend/" + UserInfo.userId + "/" + friend.userId, (res, code) =>
        {
            RequestButton.enabled = true;
            // On 200, OK destroys this item and confirms. The other known result codes only show
            // their message, and an unknown code shows nothing. Any other status shows the generic
            // error.
            if (code.Equals(200))
            {
                if (res.result.Equals("OK"))
                {
                    Destroy(gameObject);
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
