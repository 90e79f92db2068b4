/*
 * Shows one message with its sender's name, level badge and character image, and offers a reply.
 * OnEnable sizes the content area to the text and fills in the sender details when a friend is
 * set. ReplyClick closes this popup and opens the send popup aimed at that friend.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using UnityEngine;
using UnityEngine.UI;

public class MessageReceivePopup : MonoBehaviour
{
    public MessagePopup Message_Popup;

    public Image UserImage;
    public RectTransform CharacterImageRect;

    public LevelPrefab Level_Prefab;

    public Text UserLevelText;

    public Text UserNameText;

    public Text ContentText;
    public LayoutElement ContentLayout;

    [HideInInspector]
    public Friend friend;

    private float ListHeight;

    private long TargetId;

    private void OnEnable()
    {
        // Sets the layout to the text's preferred height plus 10 so longer messages are not
        // clipped.
        ContentLayout.minHeight = ContentText.preferredHeight + 10;

        UserImage.enabled = UserImage.sprite != null;

        if (friend != null)
        {
            InfoInit();
        }
    }

    private void InfoInit()
    {
        UserNameText.text = friend.userNickname;
        Debug.Log("grade : "+friend.userGrade+"");

        Level_Prefab.SetLevel(friend.userGrade, friend.iconCount);

        if (friend.userCharacter != null)
            Helper.CharacterChange(UserImage, CharacterImageRect, friend.userCharacter.characterName);
        // Checked again after a possible character change, so the image shows only when it has a
        // sprite.
        UserImage.enabled = UserImage.sprite != null;
    }

    public void ReplyClick()
    {
        MasterAgent.Instance.ButtonSoundPlay();

        Message_Popup.Popup.PopupClose(gameObject);
        Message_Popup.SendPopupOpen(friend);
    }

}
