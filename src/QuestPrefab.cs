/*
 * Displays one quest row and claims its reward. PrefabInit reads the assigned quest to fill in the
 * text, the gauge, the reward icon and the button state, so quest and the serialized references
 * must be set before it is called. Reward sends a PUT for this quest. On an OK reply it greys out
 * the row, copies the returned currency totals into UserInfo and has the owning questPopup play
 * the reward effect or reload the page. Other replies mark the popup's progress as changed and
 * reload the current tab.
 */
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

public class QuestPrefab : MonoBehaviour
{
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
    public Sprite QuestImage;
    public Sprite BGImagesON;
    public Sprite BGImagesOff;
    public Sprite GaugeNotFullSprite;
    public Sprite rewardButtonComplet;
    public Sprite[] rewardImages;
    [HideInInspector]
    public QuestPopup questPopup;

    [HideInInspector]
    public Quest quest;

    Color rewardOnColor = new Color(1f, 0.9647059f, 0f, 1f);

    /// <summary>
    /// Three display states come from two flags: isReward means already claimed (greyed out, full
    /// gauge, no count), isComplete without isReward means claimable, and neither flag means in
    /// progress.
    /// </summary>
    public void PrefabInit()
    {
        // Quest Data Check
        if (quest.totalValue.Equals(0))
        {
            // Keeps the slider and the gauge text from having a maximum of zero; the quest object
            // itself is changed, so later reads also see 1.
            quest.totalValue = 1;
        }

        name = quest.questId.ToString();
        titleText.text = quest.questName;
        contentText.text = quest.questMode + " " + quest.questType + " " + quest.totalValue.ToString();

        gaugeSlider.maxValue = (float)quest.totalValue;

        completImage.SetActive(quest.isReward);
        rewardInfoObject.SetActive(!quest.isComplete);

        if (quest.isReward)
        {
            gaugeSlider.value = gaugeSlider.maxValue;
            gaugeText.text = string.Empty;

            titleText.color = Helper.DisableColor;
            contentText.color = Helper.DisableColor;
            questImage.color = Helper.DisableColor;

            backgroundImage.sprite = BGImagesOff;
            rewardButton.GetComponent<ButtonPress>().DisableColor = Helper.DisableColor;
        }
        else if(!quest.isReward)
        {
            // Caps progress at the goal so the gauge cannot overflow, and shows a complete quest
            // as full even if its reported value is lower. Example: total 10 and achieved 14 shows
            // 10 / 10.
            if (quest.isComplete || quest.achieceValue > quest.totalValue)
            {
                quest.achieceValue = quest.totalValue;
            }

            gaugeSlider.value = (float)quest.achieceValue;
            // Only a partly filled gauge gets the not-full sprite; a full one keeps the sprite the
            // slider already has.
            if (gaugeSlider.value < gaugeSlider.maxValue)
            {
                gaugeSlider.image.sprite = GaugeNotFullSprite;
            }
            gaugeText.text = "<color=#FFD40C>" + Helper.FormatComma(gaugeSlider.value) + "</color>" + " / " + Helper.FormatComma(gaugeSlider.maxValue);
        }

        // The short and long type codes map to the same icon index (Gem 0, Gold 1, Vitamin 2); any
        // other string leaves both icons unchanged.
        switch (quest.rewardType)
        {
            case "G":
            case "Gem":
                rewardInfoImage.sprite = rewardImages[0];
                rewardImage.sprite = rewardImages[0];
                break;
            case "M":
            case "Gold":
                rewardInfoImage.sprite = rewardImages[1];
                rewardImage.sprite = rewardImages[1];
                break;
            case "V":
            case "Vitamin":
                rewardInfoImage.sprite = rewardImages[2];
                rewardImage.sprite = rewardImages[2];
                break;
        }

        rewardInfoText.text = Helper.FormatComma(quest.rewardValue);
        rewardText.text = Helper.FormatComma(quest.rewardValue);
        rewardText.color = (!quest.isReward) ? rewardOnColor : Helper.DisableColor;

        // The claim button is shown for completed quests and also for claimed ones; for claimed
        // quests the SetButton call below is passed false.
        SelreriaChain.SetActive(rewardButton, quest.isComplete);

        if (!quest.isComplete && quest.isReward)
        {
            SelreriaChain.SetActive(rewardButton, true);
        }

        rewardButton.GetComponent<ButtonPress>().SetButton(!quest.isReward);

        // The completed-button sprite is used only when the capped gauge is exactly full.
        if (quest.isComplete && !quest.isReward)
        {
            if (gaugeSlider.value.Equals(gaugeSlider.maxValue))
            {
                rewardButton.image.sprite = rewardButtonComplet;
            }
        }
    }

    public void Reward()
    {
        // Touch input is blocked while the request is pending, and this button is disabled until
        // the callback re-enables it, whatever the outcome.
        PopupManager.Instance.TouchBlockEnable();

        rewardButton.enabled = false;

        MasterAgent.Instance.HttpPutSend<RES_QuestReward>("quest/" + UserInfo.userId + "/" + quest.questId,
            (RES_QuestReward res, int code) =>
            {
                rewardButton.enabled = true;

                if (code.Equals((int)HttpSupport.RESULT_CODE.SUCCESS))
                {
                    if (res.result.Equals("OK"))
                    {
                        // Applies the same claimed look that PrefabInit gives to rewarded quests
                        // directly to the row, so the change shows without another list load.
                        PopupManager.Instance.PopupClose(PopupManager.Instance.Loading_Panel);

                        MasterAgent.Instance.PlaySound("rewardGet");

                        questPopup.isGet = true;

                        gaugeText.enabled = false;

                        completImage.SetActive(true);

                        titleText.color = Helper.DisableColor;
                        contentText.color = Helper.DisableColor;
                        questImage.color = Helper.DisableColor;

                        backgroundImage.sprite = BGImagesOff;
                        rewardButton.GetComponent<ButtonPress>().DisableColor = Helper.DisableColor;

                        rewardText.color = Helper.DisableColor;

                        rewardButton.GetComponent<ButtonPress>().SetButton(false);

                        rewardButton.image.sprite = rewardButton.spriteState.disabledSprite;

                        // The server's totals replace the local balances rather than the reward
                        // being added locally.
                        UserInfo.userGold = res.userGold;
                        UserInfo.userGem = res.userGem;
                        UserInfo.userVitamin = res.userVitamin;

                        // The particle index matches the icon index used in PrefabInit; an unknown
                        // type skips the effect and reloads the current tab instead.
                        switch(quest.rewardType)
                        {
                            case "G":
                            case "Gem":
                                Helper.EffectParticle(0, rewardButton.gameObject, quest.rewardValue);

                                questPopup.EndRewardEffect();
                                break;

                            case "M":
                            case "Gold":
                                Helper.EffectParticle(1, rewardButton.gameObject, quest.rewardValue);

                                questPopup.EndRewardEffect();
                                break;

                            case "V":
                            case "Vitamin":
                                Helper.EffectParticle(2, rewardButton.gameObject, quest.rewardValue);

                                questPopup.EndRewardEffect();
                                break;

                            default:
                                questPopup.ListTap(questPopup.TapPage);
                                break;
                        }
                    }
                    else if (res.result.Equals("AlreadyAccept") || 
                        res.result.Equals("ALREADY_REWARD"))
                    {
                        // Both the already-claimed and the missing-quest replies flag progress as
                        // changed and reload the tab so the row matches server state, then show a
                        // localized notice.
                        questPopup.isProgressUp = true;

                        questPopup.ListTap(questPopup.TapPage);

                        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("quest.alreadyReward"), false);
                    }
                    else if (res.result.Equals("NOT_FOUND_QUEST"))
                    {
                        questPopup.isProgressUp = true;

                        questPopup.ListTap(questPopup.TapPage);

                        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("quest.NOT_FOUND_QUEST"), false);
                    }
                }
                else
                {
                    // Any HTTP code other than success reloads the tab without showing a message.
                    questPopup.isProgressUp = true;

                    questPopup.ListTap(questPopup.TapPage);
                }
            });
    }
}
