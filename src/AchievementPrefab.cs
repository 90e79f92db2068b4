/*
 * Fills one achievement row of an infinite scroll list and handles claiming its reward. Reload
 * picks the popup's ContentList entry at this item's Index, and PrefabInit paints the title,
 * gauge, reward icon and button from isComplete and isReward. Reward sends an HTTP PUT for the
 * achievement. On an "OK" result it greys out the row, copies the returned gold, gem and vitamin
 * totals into UserInfo and plays a particle effect. On "AlreadyAccept" it reloads the list and
 * shows a localized message.
 */
using System;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPrefab : InfinityBaseItem
{
	public AchievementPopup Achievement_Popup;

	public Image backgroundImage;
	public Text titleText;
	public Text contentText;
	public Image questImage;

	public GameObject rewardInfoObject;
	public Image rewardInfoImage;
	public Text rewardInfoText;

	public Image rewardImage;
	public Text rewardText;

	public Button rewardButton;

	public Slider gaugeSlider;
	public Text gaugeText;

	public GameObject completImage;

	[HideInInspector]
	public Achievement achievement;

	public override void Reload(InfinityScrollView _infinity, int _index)
	{
		base.Reload (_infinity, _index);

		// The base call sets Index. An index past the list end, such as 5 in a five-entry list,
		// skips the refresh and leaves the previous achievement on screen.
		if (Achievement_Popup != null) {
			if (Achievement_Popup.ContentList.Count > Index) {
				achievement = Achievement_Popup.ContentList [Index];
				PrefabInit ();
			}
		}
	}

	public void PrefabInit()
	{
		// A zero total would give the slider a maximum of 0, so it is raised to 1. This writes
		// into the shared achievement object, not a copy.
		if (achievement.totalValue.Equals (0))
			achievement.totalValue = 1;

		name = achievement.achievementId.ToString ();
		titleText.text = achievement.title;
		contentText.text = achievement.content;
			
		gaugeSlider.maxValue = achievement.totalValue;

		// isReward marks a reward already claimed, so claimed rows draw their text and icon in the
		// disabled colour.
		titleText.color = achievement.isReward ? Helper.DisableColor : Achievement_Popup.TitleOnColor;
		contentText.color = achievement.isReward ? Helper.DisableColor : UnityEngine.Color.white;
		questImage.color = achievement.isReward ? Helper.DisableColor : UnityEngine.Color.white;

		backgroundImage.sprite = achievement.isReward ? Achievement_Popup.BGImagesOff : Achievement_Popup.BGImagesOn;
		completImage.SetActive (achievement.isReward);

		// The reward preview is shown only while the achievement is still incomplete.
		rewardInfoObject.SetActive (!achievement.isComplete);

		if (achievement.isReward)
		{
			gaugeSlider.value = gaugeSlider.maxValue;
			gaugeText.text = string.Empty;
			rewardButton.GetComponent<ButtonPress> ().DisableColor = Helper.DisableColor;
		}
		else
		{
			// Clamps progress for display and in the stored object. For example, 12 of 10 becomes
			// 10, and any complete entry shows a full gauge.
			if (achievement.isComplete || achievement.achieceValue > achievement.totalValue)
				achievement.achieceValue = achievement.totalValue;

			gaugeSlider.value = achievement.achieceValue;

			// Only a gauge that is not full gets the alternate sprite. A full gauge keeps whatever
			// sprite the slider already has.
			if (gaugeSlider.value < gaugeSlider.maxValue) {
				gaugeSlider.image.sprite = Achievement_Popup.GaugeNotFullSprite;
			}

			gaugeText.enabled = true;
			// Rich text puts the current value in colour before a plain maximum, e.g. "3 / 10",
			// with comma grouping and no decimals.
			gaugeText.text = "<color=#FFD40C>" + Helper.FormatComma<float> (gaugeSlider.value, 0) + "</color> / " + Helper.FormatComma<float> (gaugeSlider.maxValue, 0);

		}

		// Short codes and full names map to the same sprite: 0 gem, 1 gold, 2 vitamin. Any other
		// type leaves both reward sprites unchanged.
		switch (achievement.rewardType) {
		case "G":
		case "Gem":
			rewardInfoImage.sprite = Achievement_Popup.rewardImages [0];
			rewardImage.sprite = Achievement_Popup.rewardImages [0];
			break;
		
		case "M":
		case "Gold":
			rewardInfoImage.sprite = Achievement_Popup.rewardImages [1];
			rewardImage.sprite = Achievement_Popup.rewardImages [1];
			break;
		case "V":
		case "Vitamin":
			rewardInfoImage.sprite = Achievement_Popup.rewardImages [2];
			rewardImage.sprite = Achievement_Popup.rewardImages [2];
			break;
		}

		rewardInfoText.text = Helper.FormatComma<int> (achievement.rewardValue, 0);
		rewardText.text = Helper.FormatComma<int> (achievement.rewardValue, 0);
		rewardText.color = !achievement.isReward ? Achievement_Popup.RewardOnColor : Helper.DisableColor;

		// The button shows for complete entries and also for claimed but incomplete ones.
		// SetButton leaves it enabled only while the reward is unclaimed.
		rewardButton.SetActive (achievement.isComplete);

		if (!achievement.isComplete && achievement.isReward)
			rewardButton.SetActive (true);

		rewardButton.GetComponent<ButtonPress> ().SetButton (!achievement.isReward);


		// A complete, unclaimed entry with a full gauge gets the claimable button sprite.
		if (achievement.isComplete && !achievement.isReward) {
			if (gaugeSlider.value.Equals (gaugeSlider.maxValue)) {
				rewardButton.image.sprite = Achievement_Popup.rewardButtonComplet;
			}
		}

	}

	public void Reward()
	{
		// Touch input is blocked and the button disabled before the request, so repeated taps
		// cannot send a second claim while one is pending.
		PopupManager.Instance.TouchBlockEnable ();
		rewardButton.enabled = false;

		MasterAgent.Instance.HttpPutSend<RES_AchievementReward>("achievement/" + UserInfo.userId + "/" + achievement.achievementId, (RES_AchievementReward res,int code) => {

			// The button is turned back on for every response, before the code and result are
			// checked.
			rewardButton.enabled = true;

			if(code.Equals(200))
			{
				if(res.result.Equals("OK"))
				{
					PopupManager.Instance.PopupClose(PopupManager.Instance.Loading_Panel);
					MasterAgent.Instance.PlaySound("rewardGet");

					gaugeText.enabled = false;
					completImage.SetActive(true);

					titleText.color = Helper.DisableColor;
					contentText.color = Helper.DisableColor;
					questImage.color = Helper.DisableColor;
					rewardText.color = Helper.DisableColor;

					backgroundImage.sprite = Achievement_Popup.BGImagesOff;
					rewardButton.image.sprite = rewardButton.spriteState.disabledSprite;

					rewardButton.GetComponent<ButtonPress> ().DisableColor = Helper.DisableColor;
					rewardButton.GetComponent<ButtonPress> ().SetButton(false);

					// The server's totals replace the local values rather than adding rewardValue
					// locally.
					UserInfo.userGold = res.userGold;
					UserInfo.userGem = res.userGem;
					UserInfo.userVitamin = res.userVitamin;

					// Particle indexes follow the same gem, gold, vitamin order as rewardImages.
					// An unknown type plays no effect and reloads the list instead.
					switch(achievement.rewardType)
					{
					case "G":
					case "Gem":
						Helper.EffectParticle(0,rewardButton.gameObject,achievement.rewardValue);
						Achievement_Popup.EndRewardEffect();
						break;
					case "M":
					case "Gold":
						Helper.EffectParticle(1,rewardButton.gameObject,achievement.rewardValue);
						Achievement_Popup.EndRewardEffect();
						break;
					case "V":
					case "Vitamin":
						Helper.EffectParticle(2,rewardButton.gameObject,achievement.rewardValue);
						Achievement_Popup.EndRewardEffect();
						break;
					default:
						Achievement_Popup.Request_AchievementList();
						break;
					}
				}
				else if(res.result.Equals("AlreadyAccept"))
				{
					// The list is reloaded so the row matches the server's state.
					Achievement_Popup.Request_AchievementList();
					PopupManager.Instance.CustomPopupOpen (I2.Loc.ScriptLocalization.Get("achievement.alreadyReward"), false);
				}
			}

			res = null;
		});
	}

}
