/*
 * Fills one reused row of the gift list and claims its reward. The infinity scroll view calls
 * Reload with a row index, which takes the matching Gift from the popup's ContentList and redraws
 * the row through PrefabInit. GiftReceive sends the claim to the server and copies the returned
 * gold, gem and vitamin totals into UserInfo. It then plays a reward effect or asks the popup to
 * reload the list.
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

public class GiftPrefab : InfinityBaseItem
{
    public GiftPopup Gift_Popup;
    public Text TypeText;
    public Text DateText;
    public Text ContentText;
    public Image TypeImage;
    public Image GiftImage;
    public Text GiftText;
    public ButtonPress GetButton;
    public Sprite[] TypeImages;
    public Sprite[] GiftImages;
    [HideInInspector]
    public Gift gift;

    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);
        // Indexes past the end of ContentList leave the row and gift as they were.
        if (Gift_Popup != null && Gift_Popup.ContentList.Count > Index)
        {
            gift = Gift_Popup.ContentList[Index];
            PrefabInit();
        }
    }

    public void PrefabInit()
    {
        // Re-enabled on every redraw because GiftReceive disables it and the row object is reused
        // for other gifts.
        GetButton.SetButton(true);
        // Entry 3 is the fallback for an empty or unknown type. The switch also uses entries 0, 1,
        // 2 and 4, so TypeImages needs five entries. Matching is on the upper-cased type, so
        // "daily" picks entry 1.
        TypeImage.sprite = TypeImages[3];
        if (!string.IsNullOrEmpty(gift.giftType))
        {
            switch (gift.giftType.ToUpper())
            {
                case "ACHIEVE":
                    TypeImage.sprite = TypeImages[0];
                    break;
                case "DAILY":
                    TypeImage.sprite = TypeImages[1];
                    break;
                case "ACCU":
                    TypeImage.sprite = TypeImages[2];
                    break;
                case "FRIEND GIFT":
                case "FRIEND":
                    TypeImage.sprite = TypeImages[4];
                    break;
            }
        }

        TypeText.text = gift.title;
        System.DateTime targetDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // getDate is epoch milliseconds. It is divided by 1000, then shifted nine hours. Example:
        // 86400000 gives 86400 seconds, which is 1970-01-02 00:00 and then 09:00, shown as
        // "(01-02-1970 ~ ".
        targetDate = targetDate.AddSeconds((double)(gift.getDate / 1000)).AddHours(9);
        DateText.text = "(" + targetDate.Month.ToString("D2") + "-" + targetDate.Day.ToString("D2") + "-" + targetDate.Year + " ~ ";
        targetDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        targetDate = targetDate.AddSeconds((double)(gift.remainDate / 1000)).AddHours(9);
        DateText.text += targetDate.Month.ToString("D2") + "-" + targetDate.Day.ToString("D2") + "-" + targetDate.Year + ")";
        GiftImage.enabled = true;
        // Here rewardType is matched case-sensitively and by full name only. Any other value hides
        // the icon but still shows the amount.
        switch (gift.rewardType)
        {
            case "Gem":
                GiftImage.sprite = GiftImages[0];
                break;
            case "Gold":
                GiftImage.sprite = GiftImages[1];
                break;
            case "Vitamin":
                GiftImage.sprite = GiftImages[2];
                break;
            default:
                GiftImage.enabled = false;
                break;
        }
        GiftText.text = "X" + Helper.FormatComma<int>(gift.rewardValue);
    }

    public void GiftReceive()
    {
        PopupManager.Instance.TouchBlockEnable();
        // Disabled so the same giftId cannot be claimed twice while the request is pending.
        GetButton.SetButton(false);
        MasterAgent.Instance.HttpPutSend<RES_GiftRecevie>("gift/" + UserInfo.userId + "/" + gift.giftId, delegate (RES_GiftRecevie res, int code)
        {
            if (code.Equals(200))
            {
                MasterAgent.Instance.PlaySound("rewardGet");
                UserInfo.userGold = res.userGold;
                UserInfo.userGem = res.userGem;
                UserInfo.userVitamin = res.userVitamin;
                // Accepts both the one-letter and the full reward codes. The number passed to
                // EffectParticle equals the GiftImages index that PrefabInit uses for the same
                // reward.
                switch (gift.rewardType)
                {
                    case "G":
                    case "Gem":
                        Helper.EffectParticle(0, GetButton.gameObject, gift.rewardValue);
                        Gift_Popup.EndRewardEffect();
                        break;
                    case "M":
                    case "Gold":
                        Helper.EffectParticle(1, GetButton.gameObject, gift.rewardValue);
                        Gift_Popup.EndRewardEffect();
                        break;
                    case "V":
                    case "Vitamin":
                        Helper.EffectParticle(2, GetButton.gameObject, gift.rewardValue);
                        Gift_Popup.EndRewardEffect();
                        break;
                    // Unmatched reward types and failed requests both fall back to reloading the
                    // gift list.
                    default:
                        Gift_Popup.Request_GiftList();
                        break;
                }
            }
            else
            {
                Gift_Popup.Request_GiftList();
            }
        });
    }
}
