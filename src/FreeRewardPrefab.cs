/*
 * Renders one free-reward offer in a list and claims it for the player. PrefabInit reads the
 * freeReward record, which the owner assigns along with FreeReward_Popup, and shows either the
 * EARN panel or the WATCH panel, greying everything once count has reached maxCount. Reward posts
 * the claim to the server first. On an OK result it writes the new gold, gem and vitamin totals
 * into UserInfo and stores the response in res_Get, which the later particle effects read. EARN
 * then opens the offer's URL behind a confirmation popup, WATCH plays a rewarded ad when one is
 * ready, and both paths end in FreeReward_Popup.EndRewardEffect.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using OneP.InfinityScrollView;
using UnityEngine.Advertisements;

public class FreeRewardPrefab : MonoBehaviour
{
    public Image backgroundImage;

    public Image IconBGImage;
    public Image IconImage;
    public Image WebIconImage;

    public GameObject EarnObject;
    public Text EarnTitleText;
    public Text ContentText;
    public ButtonPress EarnButton;
    public Text EarnValueText;
    public Text EarnValueTopText;
    public Text EarnValueBottomText;

    public GameObject EarnOffObject;
    public Text EarnOffValueText;


    public GameObject WatchObject;
    public Text WatchTitleText;
    public Text WatchContentText;
    public ButtonPress WatchButton;
    public Text WatchLeftValueText;
    public Text WatchRightValueText;
    public Text WatchValueTopText;

    public GameObject WatchOffObject;
    public Text WatchOffValueText;

    public Sprite BGImagesEarn;
    public Sprite BGImagesWatch;
    public Sprite BGImagesOff;

    public Sprite[] rewardImages;

    [HideInInspector]
    public FreeRewardPopup FreeReward_Popup;
    [HideInInspector]
    public FreeReward freeReward;
    /// <summary>
    /// Set on the first Reward call; while it is true, Reward returns at once without sending
    /// anything.
    /// </summary>
    private bool isClick;
    /// <summary>
    /// Server response kept between Reward and the later callbacks so the popup callback and
    /// HandleShowResult can read the received amounts; HandleShowResult sets it back to null.
    /// </summary>
    private RES_FreeRewardGet res_Get;
    /// <summary>
    /// Assumes freeReward is already assigned. Remaining claims are maxCount - count: above zero
    /// shows the claim button, below one shows the off panel instead. For example, maxCount 3 and
    /// count 3 give 0, so the button hides, the off panel shows and the icons turn gray. An adType
    /// other than EARN or WATCH activates neither panel but still gets the grey-out logic below.
    /// </summary>
    public void PrefabInit()
    {
        if (freeReward.adType.Equals("EARN"))
        {
            EarnObject.SetActive(true);
            backgroundImage.sprite = BGImagesEarn;
            EarnTitleText.text = freeReward.title;
            ContentText.text = freeReward.content;
            EarnValueText.text = freeReward.rewardValue.ToString();
            EarnValueBottomText.text = freeReward.rewardType;
            EarnValueTopText.color = Color.white;
            EarnValueBottomText.color = Color.white;
            EarnButton.gameObject.SetActive(freeReward.maxCount - freeReward.count > 0);
            EarnOffObject.SetActive(freeReward.maxCount - freeReward.count < 1);
            EarnOffValueText.text = freeReward.rewardValue.ToString();
        }
        else if (freeReward.adType.Equals("WATCH"))
        {
            WatchObject.SetActive(true);
            backgroundImage.sprite = BGImagesWatch;
            WatchContentText.text = freeReward.content;
            // A used-up WATCH offer shows the tally as one string, e.g. count 5 and maxCount 5
            // give "5/5"; otherwise the two numbers go into separate left and right texts.
            if (freeReward.maxCount - freeReward.count < 1)
            {
                WatchOffValueText.text = freeReward.count + "/" + freeReward.maxCount;
            }
            else
            {
                WatchLeftValueText.text = freeReward.count.ToString();
                WatchRightValueText.text = freeReward.maxCount.ToString();
            }

            WatchValueTopText.color = Color.white;
            WatchButton.gameObject.SetActive(freeReward.maxCount - freeReward.count > 0);
            WatchOffObject.SetActive(freeReward.maxCount - freeReward.count < 1);
        }

        IconBGImage.color = freeReward.maxCount - freeReward.count < 1 ? Color.gray : Color.white;
        IconImage.color = freeReward.maxCount - freeReward.count < 1 ? Color.gray : Color.white;
        WebIconImage.color = freeReward.maxCount - freeReward.count < 1 ? Color.gray : Color.white;

        // Runs after the type-specific branch so the off background replaces the EARN or WATCH
        // sprite. Multiplying Color.white by the factor scales all four channels, alpha included,
        // so these texts also become partly transparent.
        if (freeReward.maxCount - freeReward.count < 1)
        {
            backgroundImage.sprite = BGImagesOff;
            EarnTitleText.color = Color.white * 0.5529412f;
            ContentText.color = Color.white * 0.5529412f;
            WatchContentText.color = Color.white * 0.5529412f;
        }
    }
    /// <summary>
    /// Claims the reward on the server before any link or ad is shown, so the currencies are
    /// credited from the response and not from the ad result. Input is blocked through PopupManager
    /// before the request goes out.
    /// </summary>
    public void Reward()
    {
        if (isClick)
            return;
        else
            isClick = true;

        PopupManager.Instance.TouchBlockEnable();
        MasterAgent.Instance.ButtonSoundPlay();
        REQ_FreeRewardGet req = new REQ_FreeRewardGet();
        req.rewardId = freeReward.rewardId;


        MasterAgent.Instance.HttpPostSend<RES_FreeRewardGet>("freeReward/get", req, (res, code) =>
        {
            // A non-200 status, an ALREADY_REWARD result and any other result all call
            // FreeReward_Popup.ListTap; only ALREADY_REWARD also shows a message.
            if (code.Equals(200))
            {
                if (res.result.Equals("OK"))
                {
                    MasterAgent.Instance.PlaySound("rewardGet");
                    UserInfo.userGold = res.userGold;
                    UserInfo.userGem = res.userGem;
                    UserInfo.userVitamin = res.userVitamin;
                    // Stored on the field because the popup callback and HandleShowResult run
                    // later, outside this lambda.
                    res_Get = res;
                    if (freeReward.adType.Equals("EARN"))
                    {
                        Helper.FireBaseEvent("FreeReward_Earn_Click");
                        // The popup's callback plays one particle burst per currency with a
                        // positive amount, the first EffectParticle argument being 0 for gem, 1
                        // for gold, 2 for vitamin and 3 for quiz point, and then ends the effect
                        // on the popup.
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("freeReward.earnOK"), true, POPUP_TYPE.OK_ONLY, () => {
                            if (res_Get.recevieGem > 0)
                            {
                                Helper.EffectParticle(0, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGem);
                            }
                            if (res_Get.recevieGold > 0)
                            {
                                Helper.EffectParticle(1, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGold);
                            }
                            if (res_Get.recevieVitamin > 0)
                            {
                                Helper.EffectParticle(2, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieVitamin);
                            }
                            if (res_Get.recevieQuizPoint > 0)
                            {
                                Helper.EffectParticle(3, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieQuizPoint);
                            }

                            FreeReward_Popup.EndRewardEffect();
                        });
                        // Runs right after the popup is opened; the particles wait for the popup's
                        // button, not for the link.
                        Application.OpenURL(freeReward.url);
                    }
                    else if (freeReward.adType.Equals("WATCH"))
                    {
                        Helper.FireBaseEvent("FreeReward_Watch_Click");
                        // When no rewarded video is ready, the reward is already credited, so the
                        // particles play straight away instead of after an ad.
                        if (Advertisement.IsReady("rewardedVideo"))
                        {
                            var options = new ShowOptions { resultCallback = HandleShowResult };
                            Advertisement.Show("rewardedVideo", options);
                        }
                        else
                        {
                            if (res_Get.recevieGem > 0)
                            {
                                Helper.EffectParticle(0, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGem);
                            }
                            if (res_Get.recevieGold > 0)
                            {
                                Helper.EffectParticle(1, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGold);
                            }
                            if (res_Get.recevieVitamin > 0)
                            {
                                Helper.EffectParticle(2, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieVitamin);
                            }
                            if (res_Get.recevieQuizPoint > 0)
                            {
                                Helper.EffectParticle(3, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieQuizPoint);
                            }
                            FreeReward_Popup.EndRewardEffect();
                        }
                    }
                }
                else if (res.result.Equals("ALREADY_REWARD"))
                {
                    FreeReward_Popup.ListTap();
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quest.alreadyReward"), false);
                }
                else
                {
                    FreeReward_Popup.ListTap();
                }
            }
            else
            {
                FreeReward_Popup.ListTap();
            }
            res = null;
        });
    }

    /// <summary>
    /// Ad callback that does not branch on result, so finished, skipped and failed ads all play the
    /// same particles for the amounts already credited, then clear res_Get.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (res_Get.recevieGem > 0)
        {
            Helper.EffectParticle(0, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGem);
        }
        if (res_Get.recevieGold > 0)
        {
            Helper.EffectParticle(1, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieGold);
        }
        if (res_Get.recevieVitamin > 0)
        {
            Helper.EffectParticle(2, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieVitamin);
        }
        if (res_Get.recevieQuizPoint > 0)
        {
            Helper.EffectParticle(3, freeReward.adType.Equals("EARN") ? EarnButton.gameObject : WatchButton.gameObject, res_Get.recevieQuizPoint);
        }
        FreeReward_Popup.EndRewardEffect();
        res_Get = null;
    }
}
