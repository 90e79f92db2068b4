/*
 * Shows one pending friend request in a recycled scroll list and lets the user act on it. Reload
 * binds the row to the request at its index in the popup's list and calls PrefabInit. PrefabInit
 * draws the portrait, level, nickname and online state, and shows either the sender or the
 * receiver controls. RequestFriendSelect cancels a request this user sent, or accepts or declines
 * a received one, and refreshes the popup's list after a successful reply.
 */
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

public class RequestFriendPrefab : InfinityBaseItem
{
	public Image BGImage;

	public Image CharacterImage;
    public RectTransform CharacterImageRect;

    public LevelPrefab	Level_Prefab;
	public Text NicknameText;
	public Text LastLoginText;

	public GameObject SenderObejct;
	public GameObject ReceiverObejct;

	public FriendPopup	Friend_Popup;

	[HideInInspector]
	public RequestFriend requestFriend;

	public override void Reload(InfinityScrollView _infinity, int _index)
	{
		base.Reload(_infinity, _index);

		if(Friend_Popup != null && Friend_Popup.RequestContentList.Count > Index)
		{
			requestFriend = Friend_Popup.RequestContentList[Index];
			PrefabInit();
		}
	}

	public void PrefabInit()
	{
		// The placeholder is set first so a reused row does not keep the previous user's portrait
		// when this user has no character.
		CharacterImage.sprite = Friend_Popup.NoImageSprite;
        if (requestFriend.userCharacter != null && !string.IsNullOrEmpty(requestFriend.userCharacter.characterName))
        {
            Helper.CharacterChange(CharacterImage, CharacterImageRect, requestFriend.userCharacter.characterName);
        }
		NicknameText.text = requestFriend.userNickname;

		Level_Prefab.SetLevel(requestFriend.userGrade, requestFriend.iconCount, false, false);

		// Offline rows grey out the nickname and every level image, and show the time since last
		// login instead of Online.
		if(requestFriend.isOnline)
		{
			BGImage.sprite = Friend_Popup.OnlineSprite;

			NicknameText.color = Friend_Popup.DefaultNameColor;

			for(int i = 0; i < Level_Prefab.LevelImages.Length; i++)
			{
				Level_Prefab.LevelImages[i].color = Color.white;
			}

			LastLoginText.text = "Online";
			LastLoginText.color = Friend_Popup.OnlineColor;
		}
		else
		{
			BGImage.sprite = Friend_Popup.OfflineSprite;

			NicknameText.color = Helper.DisableColor;

			for(int i = 0; i < Level_Prefab.LevelImages.Length; i++)
			{
				Level_Prefab.LevelImages[i].color = Helper.DisableColor;
			}

            Helper.LastTimeCheck(requestFriend.lastLoginDate, LastLoginText);

			LastLoginText.color = Helper.DisableColor;
		}

		SenderObejct.SetActive(requestFriend.isSendRequest);
		ReceiverObejct.SetActive(!requestFriend.isSendRequest);
	}
	
	public void RequestFriendSelect(bool isApproval)
	{
		MasterAgent.Instance.ButtonSoundPlay();

		// For a request this user sent, the isApproval argument is ignored and the request is
		// deleted.
		if (requestFriend.isSendRequest)
		{
			MasterAgent.Instance.HttpDeleteSend<RES_FriendDelete>("friend/" + UserInfo.userId + "/" + requestFriend.userId,
				(RES_FriendDelete res, int code) =>
				{
					if (code.Equals((int)HttpSupport.RESULT_CODE.SUCCESS))
					{
						Friend_Popup.ListRefresh();
					}
				});
		}
		else
		{
			// Once the friend count is at its maximum, a received request can be neither accepted
			// nor declined here; declining is blocked too.
			if (Friend_Popup.friendCount >= Friend_Popup.friendMaxCount)
			{
				PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.friendMax"), false);
			}
			else
			{
				// The flag is appended in its bool string form, so the path ends in True or False.
				MasterAgent.Instance.HttpPutSend<RES_RequestFriendSelect>("friend/approval/" + UserInfo.userId + "/" + requestFriend.userId + "/" + isApproval,
					(RES_RequestFriendSelect res, int code) =>
					{
						if (code.Equals((int)HttpSupport.RESULT_CODE.SUCCESS))
						{
							if (isApproval)
							{
								Friend_Popup.AlramObject[0].SetActive(true);
							}

							Friend_Popup.ListRefresh();
						}
					});
			}
		}
	}

    // 유저 정보 보기
    public void ProfileShow()
    {
        Helper.ProfileShow(requestFriend.userId);
    }
}
