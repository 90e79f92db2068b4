/*
 * Shows the free-reward list in a scrolling popup. Enabling the object logs an analytics event,
 * hides the view and requests the list. The response is sorted by adType, rewards with no claims
 * left are pushed back, one FreeRewardPrefab is built per entry (with a web icon when a URL is
 * given), and then the view is shown. ListTap and the delayed RewardEffectEnd reload through the
 * same request, and disabling the popup hides the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using System.Collections;

/// <summary>
/// Orders free rewards by PlayCount, smallest first.
/// </summary>
public class ComparePlayAsc : System.Collections.Generic.IComparer<Com.Selreria.Game.MessageSet.FreeReward>
{
    public int Compare(Com.Selreria.Game.MessageSet.FreeReward a, Com.Selreria.Game.MessageSet.FreeReward b)
    {
        return a.PlayCount.CompareTo(b.PlayCount);
    }
}
/// <summary>
/// Orders free rewards by adType, ascending; the list request sorts with this comparer.
/// </summary>
public class CompareTypeAsc : System.Collections.Generic.IComparer<Com.Selreria.Game.MessageSet.FreeReward>
{
    public int Compare(Com.Selreria.Game.MessageSet.FreeReward a, Com.Selreria.Game.MessageSet.FreeReward b)
    {
        return a.adType.CompareTo(b.adType);
    }
}

public class FreeRewardPopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;

    public GameObject ViewObject;
    public GameObject ListPanel;
    public FreeRewardPrefab FreeReward_Prefab;
    public GameObject ShadowObject;
    public GameObject ListScrollBar;
    public ScrollRect Scroll;
    /// <summary>
    /// Shadow threshold, set to 1 / (entries - 1) after a successful load and reset to 0 on each
    /// request, so MoveCheck does nothing until a list has arrived.
    /// </summary>
    private float ListHeight;
    private GameObject EffectParent;

    [HideInInspector]
    private Color DisableColor = new Color(58f / 255f, 149f / 255f, 222f / 255f);
    [HideInInspector]
    private Color DisableButtonColor = new Color(58f / 255f, 149f / 255f, 222f / 255f);

    void Awake()
    {
        Master = MasterAgent.Instance;
    }

    public void MoveCheck()
    {

        // The shadow shows while the normalized position (1 at the top, 0 at the bottom) is above
        // the threshold. For example, 5 entries give 0.25, so the shadow hides once the view is in
        // its last quarter.
        if (ListScrollBar.activeSelf && ListHeight > 0f)
        {
            ShadowObject.SetActive(Scroll.verticalNormalizedPosition > ListHeight);
        }
    }

    void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }
        Helper.FireBaseEvent("FreeReward_Click");
        ViewObject.SetActive(false);
        ShadowObject.SetActive(false);
        Request_FreeRewardList();
    }

    void OnDisable()
    {
        Master.AdMob_Banner.Hide();
    }

    public void AdMobShow()
    {
        // A ready interstitial is shown and the next one starts loading. Otherwise the master's
        // isAdmobLoad flag is set and loading starts.
        if (GoogleMobileAd.IsInterstitialReady)
        {
            GoogleMobileAd.ShowInterstitialAd();
            GoogleMobileAd.LoadInterstitialAd();
        }
        else
        {
            MasterAgent.Instance.isAdmobLoad = true;
            GoogleMobileAd.LoadInterstitialAd();
        }
    }
    public void Request_FreeRewardList()
    {
        Master.ButtonSoundPlay();
        ListHeight = 0f;
        SelreriaChain.Clear(ListPanel);
        Master.HttpGetSend<Com.Selreria.Game.MessageSet.RES_FreeRewardList>("freeReward/list/" + Com.Selreria.Game.Common.UserInfo.userId, (Com.Selreria.Game.MessageSet.RES_FreeRewardList res, int code) =>
        {
            // The touch-block popup closes before the result is checked, so it also goes away on
            // errors.
            Popup.PopupClose(Popup.TouchBlockObject);
            // A response carrying a different user id is treated like a failed request.
            if (code.Equals(200) && res.userId.Equals(Com.Selreria.Game.Common.UserInfo.userId))
            {
                res.rewardList.Sort(new CompareTypeAsc());
                for (int i = 0; i < res.rewardList.Count; ++i)
                {
                    // An entry with no claims left (maxCount 3, count 3 gives 0) is appended and
                    // its original slot is removed. The list keeps its length, so the loop ends.
                    if (res.rewardList[i].maxCount - res.rewardList[i].count < 1)
                    {
                        res.rewardList.Add(res.rewardList[i]);
                        res.rewardList.RemoveRange(i, 1);

                    }
                }
                for (int i = 0; i < res.rewardList.Count; ++i)
                {
                    // Each entry gets a reference to this popup, and its icon loads in a coroutine
                    // run on this object.
                    FreeRewardPrefab Temp = Instantiate(FreeReward_Prefab);
                    SelreriaChain.SetParent(Temp.gameObject, ListPanel, false);
                    Temp.FreeReward_Popup = this;
                    Temp.freeReward = res.rewardList[i];
                    Temp.PrefabInit();

                    if (!string.IsNullOrEmpty(res.rewardList[i].imageUrl))
                    {
                        StartCoroutine(Helper.WebImageLoad(res.rewardList[i].imageUrl, Temp.WebIconImage));
                    }
                }

                ListHeight = 1f / (res.rewardList.Count - 1);
                MoveCheck();
                ViewObject.SetActive(true);
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"), 2);
            }
            res = null;
        });
    }

    public void ListTap()
    {
        Master.ButtonSoundPlay();
        Popup.Lobby.GetUserInfoRefresh();
        Request_FreeRewardList();
    }

    public void EndRewardEffect()
    {
        // Started by name; the coroutine waits 1.5 seconds, then refreshes user info and reloads
        // the list through ListTap.
        StartCoroutine("RewardEffectEnd");
    }

    // 보상팝업 -> 보상받기 버튼 클릭시 로비
    IEnumerator RewardEffectEnd(){
        yield return new WaitForSeconds(1.5f);
        ListTap();
    }

}
