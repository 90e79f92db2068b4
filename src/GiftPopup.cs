/*
 * Shows the user's gifts in an infinity scroll and lets all of them be claimed at once. OnEnable
 * hides the view and calls Request_GiftList, which fills ContentList, sizes the scroll and enables
 * the claim-all button only when gifts exist. RecevieAll claims everything with a PUT, copies the
 * new currency totals into UserInfo and fills the claim-all popup with one entry per currency
 * received. EndRewardEffect then waits 1.5 seconds, reloads the list and closes that popup.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftPopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;
    public GameObject ViewObject;

    public Text NotListText;

    public RecevieAllPopup RecevieAll_Popup;

    public GameObject RecevieAllPanel;

    public ItemInfoPrefab ItemInfo_Prefab;

    public ButtonPress RecevieAllButton;

    /// <summary>
    /// Shown while a claim-all request is pending; the list reply hides it again.
    /// </summary>
    public GameObject DisableRecevieAllObject;

    public List<Gift> ContentList;

    public OneP.InfinityScrollView.InfinityScrollView verticleScroll;

    public GameObject ListScrollBar;
    public GameObject ShadowObject;
    /// <summary>
    /// Normalized scroll share of one item, 1/(count-1); it stays 0 until a list has loaded, which
    /// keeps ShadowShowCheck from acting.
    /// </summary>
    private float ListHeight;

    private void Awake()
    {
        Master = MasterAgent.Instance;
        NotListText.text = ScriptLocalization.Get("gift.notGiftList");
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        ViewObject.SetActive(false);
        DisableRecevieAllObject.SetActive(false);

        Request_GiftList();
    }

    public void Request_GiftList()
    {
        ListHeight = 0;
        // Kept disabled until the list reply shows there is at least one gift.
        RecevieAllButton.SetButton(false);
        NotListText.enabled = false;

        ShadowObject.SetActive(false);

        Master.HttpGetSend<RES_GiftList>("gift/" + UserInfo.userId, (res, code) => {
            Popup.PopupClose(Popup.TouchBlockObject);

            DisableRecevieAllObject.SetActive(false);

            if (code.Equals(200))
            {
                ContentList = res.list;

                verticleScroll.totalNumberItem = ContentList.Count;
                NotListText.enabled = verticleScroll.totalNumberItem < 1;

                verticleScroll.gameObject.SetActive(false);
                if (verticleScroll.gameObject.activeInHierarchy == false)
                {
                    // Reset to the top (1 is the top in a ScrollRect) before showing; for an empty
                    // list the scroll stays hidden.
                    verticleScroll.scrollRect.verticalNormalizedPosition = 1;
                    verticleScroll.gameObject.SetActive(verticleScroll.totalNumberItem > 0);
                    if (verticleScroll.totalNumberItem > 0)
                    {
                        verticleScroll.Setup(ContentList.Count);
                    }
                }

                PopupManager.Instance.Loading_Panel.SetActive(false);

                // With 5 gifts this is 0.25; with 0 it is -1 and with 1 it is positive infinity,
                // and in both of those cases ShadowShowCheck never shows the shadow.
                ListHeight = 1f / (ContentList.Count - 1);
                RecevieAllButton.SetButton(ContentList.Count>0);

                ViewObject.SetActive(true);

                ShadowShowCheck();
            }
            else
            {
                Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"),2);
            }

            res = null;
        });
    }

    public void RecevieAll()
    {
        RecevieAllButton.SetButton(false);
        DisableRecevieAllObject.SetActive(true);

        // Uses the same gift/userId path as the list request, but with PUT to claim every gift.
        Master.HttpPutSend<RES_GiftRecevieAll>("gift/" + UserInfo.userId, (res, code) => {
        if (code.Equals(200)) {
            MasterAgent.Instance.PlaySound("rewardGet");

            UserInfo.userGold = res.userGold;
            UserInfo.userGem = res.userGem;
            UserInfo.userVitamin = res.userVitamin;

            Master.GetUserInfoRefresh();

            // Entries from an earlier claim are removed from both the tracking list and the panel
            // before new ones are built.
            RecevieAll_Popup.ItemInfo_Prefabs.RemoveRange(0, RecevieAll_Popup.ItemInfo_Prefabs.Count);

            SelreriaChain.Clear(RecevieAllPanel);

            // Index 0 is used for gems, 1 for gold and 2 for vitamins; a currency with nothing
            // received gets no entry.
            if (res.recevieGem > 0)
            {
                ItemInfoPrefab ItemInfo = Instantiate(ItemInfo_Prefab).GetComponent<ItemInfoPrefab>();

                SelreriaChain.SetParent(ItemInfo.gameObject, RecevieAllPanel,false);

                RecevieAll_Popup.ItemInfo_Prefabs.Add(ItemInfo);

                ItemInfo.Gift_Popup = this;

                ItemInfo.ResourceIndex = 0;
                ItemInfo.PlusValue = res.recevieGem;

                ItemInfo.Init();
            }

            if (res.recevieGold > 0)
            {
                ItemInfoPrefab ItemInfo = Instantiate(ItemInfo_Prefab).GetComponent<ItemInfoPrefab>();

                SelreriaChain.SetParent(ItemInfo.gameObject, RecevieAllPanel,false);

                RecevieAll_Popup.ItemInfo_Prefabs.Add(ItemInfo);

                ItemInfo.Gift_Popup = this;

                ItemInfo.ResourceIndex = 1;
                ItemInfo.PlusValue = res.recevieGold;

                ItemInfo.Init();
            }

            if (res.recevieVitamin > 0)
            {
                ItemInfoPrefab ItemInfo = Instantiate(ItemInfo_Prefab).GetComponent<ItemInfoPrefab>();

                SelreriaChain.SetParent(ItemInfo.gameObject, RecevieAllPanel,false);

                RecevieAll_Popup.ItemInfo_Prefabs.Add(ItemInfo);

                ItemInfo.Gift_Popup = this;

                ItemInfo.ResourceIndex = 2;
                ItemInfo.PlusValue = res.recevieVitamin;

                ItemInfo.Init();
            }

            Popup.PopupOpen(RecevieAll_Popup.gameObject, false);
        }
        else
        {
            // Re-enabled only on failure; after a success it stays off until the list reload sets
            // it from the new gift count.
            RecevieAllButton.SetButton(true);
                Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
        }

            res = null;
        });
    }

    public void EndRewardEffect()
    {
        // The coroutine is started by name, so this string must match the method name.
        StartCoroutine("RewardEffectEnd");
    }

    IEnumerator RewardEffectEnd()
    {
        yield return new WaitForSeconds(1.5f);

        Request_GiftList();

        // Closed only if it is still open, because it may already have been dismissed during the
        // wait.
        if (RecevieAll_Popup.gameObject.activeSelf)
        {
            Popup.PopupClose(RecevieAll_Popup.gameObject);
        }
    }

    public void ShadowShowCheck()
    {
        if (ListScrollBar.activeSelf && ListHeight > 0)
        {
            // Example: with ListHeight 0.25 the shadow shows while the position is above 0.25 and
            // hides once the list is scrolled into the last step before the bottom at 0.
            ShadowObject.SetActive(verticleScroll.scrollRect.verticalNormalizedPosition > ListHeight);
        }
    }
}
