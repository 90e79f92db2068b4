/*
 * Loads the user's achievement list from the server each time the popup is enabled, fills an
 * infinite scroll view with it, and shows the view only after a successful response. The response
 * callback also does three things. It checks whether to show the achievement tutorial, which
 * happens only when a local PlayerPrefs key is empty and a second server call reports the tutorial
 * unseen. It gives the list to the lobby. For each rewarded entry, it increments the matching
 * Google or iOS platform achievement while the game service is connected. ListHeight comes from
 * the list count and is the scroll threshold ShadowShowCheck uses to toggle a shadow.
 * EndRewardEffect loads the list again after 1.5 seconds.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using OneP.InfinityScrollView;
using SA.Common.Pattern;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPopup : MonoBehaviour
{
    MasterAgent Master;
    public PopupManager Popup;

    public GameObject ViewObject;
    public GameObject GoogleObject;
    public GameObject IosObject;

    public List<Achievement> ContentList;
    public InfinityScrollView verticleScroll;
    public GameObject ListScrollBar;
    public ScrollRect Scroll;
    public GameObject ShadowObject;

    public Sprite BGImagesOn;
    public Sprite BGImagesOff;
    public Sprite GaugeNotFullSprite;
    public Sprite rewardButtonComplet;
    public Sprite[] rewardImages;

    private float ListHeight;

    [HideInInspector]
    public Color TitleOnColor = new Color(255 / 255f, 213 / 255f, 27 / 255f);
    [HideInInspector]
    public Color RewardOnColor = new Color(255 / 255f, 246 / 255f, 0);

    void Awake()
    {
        Master = MasterAgent.Instance;

        // Each platform object shows only on its own platform, so on any other platform (such as
        // the editor) both stay hidden.
        GoogleObject.SetActive(Application.platform.Equals(RuntimePlatform.Android));
        IosObject.SetActive(Application.platform.Equals(RuntimePlatform.IPhonePlayer));
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        // Both start hidden; only the success branch of the response makes the view visible again.
        ViewObject.SetActive(false);
        ShadowObject.SetActive(false);
        Request_AchievementList();
    }

    public void Request_AchievementList()
    {
        // Resetting to 0 makes ShadowShowCheck do nothing until a successful response sets a new
        // threshold.
        ListHeight = 0;
        Master.HttpGetSend<RES_AchievementList>("achievement/" + UserInfo.userId, (res, code) =>
        {
            // The touch blocker closes on every response, successful or not.
            Popup.PopupClose(Popup.TouchBlockObject);
            // Success needs both a 200 code and a userId matching the local user; anything else
            // opens the error popup.
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Achievement") ) )
                {
                    Master.HttpGetSend<RES_Tutorial>("tutorial/" + UserInfo.userId + "/Achievement", (res2, code2) =>
                    {
                        if (code2.Equals(200) && !res2.isAchievementTutorial)
                        {
                            Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.ACHIEVEMENT);
                        }
                    });
                }


                ContentList = res.list;
                verticleScroll.totalNumberItem = ContentList.Count;
                // Deactivating first makes the activeInHierarchy check below pass, so each
                // response scrolls back to the top and rebuilds the view.
                verticleScroll.gameObject.SetActive(false);

                if (!verticleScroll.gameObject.activeInHierarchy)
                {
                    verticleScroll.scrollRect.verticalNormalizedPosition = 1;
                    // An empty list leaves the scroll view hidden, and Setup is called only when
                    // there is at least one item.
                    verticleScroll.gameObject.SetActive(verticleScroll.totalNumberItem > 0);

                    if (verticleScroll.totalNumberItem > 0)
                    {
                        verticleScroll.Setup(ContentList.Count);
                    }
                }

                PopupManager.Instance.Loading_Panel.SetActive(false);

                Popup.Lobby.AchievementList = ContentList;
                for (int i = 0; i < ContentList.Count; ++i)
                {
                    // The increment runs by 1 for each rewarded entry on each successful load,
                    // using googleId on Android and iosId on iPhone.
                    if (UM_GameServiceManager.Instance.ConnectionSate.Equals(UM_ConnectionState.CONNECTED)
                        && ContentList[i].isReward)
                    {
                        if (Application.platform.Equals(RuntimePlatform.Android))
                        {
                            UM_GameServiceManager.Instance.IncrementAchievement(ContentList[i].googleId,1);
                        }
                        else if (Application.platform.Equals(RuntimePlatform.IPhonePlayer))
                        {
                            UM_GameServiceManager.Instance.IncrementAchievement(ContentList[i].iosId,1);
                        }
                    }
                }

                // With 5 items this gives 1/4 = 0.25. With 1 item the float division gives
                // +Infinity, so the shadow check hides the shadow. With 0 items it gives -1, so
                // the shadow check is skipped.
                ListHeight = 1f / (ContentList.Count - 1);
                ViewObject.SetActive(true);
                ShadowShowCheck();
            }
            else
            {
                Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
            }
        });
    }

    IEnumerator ViewMove()
    {
        // Waits one frame so the content and viewport rects reflect the current layout before they
        // are read.
        yield return 0;
        // Turns a 20-unit offset into a normalized position. For example, content 420 and viewport
        // 220 give 20/200 = 0.1. Shorter content gives a negative value clamped to 0, and equal
        // heights give +Infinity clamped to 1.
        float ScrollMove = 20 / (Scroll.content.rect.height - Scroll.viewport.rect.height);

        if (ScrollMove > 1)
        {
            ScrollMove = 1;
        }
        else if (ScrollMove < 0)
        {
            ScrollMove = 0;
        }

        Scroll.verticalNormalizedPosition = ScrollMove;
        ShadowShowCheck();
    }

    public void EndRewardEffect()
    {
        StartCoroutine("RewardEffectEnd");
    }

    IEnumerator RewardEffectEnd()
    {
        yield return new WaitForSeconds(1.5f);
        Request_AchievementList();
    }
    
    public void ShadowShowCheck()
    {
        // The shadow is updated only when the scroll bar is active and the threshold is positive;
        // otherwise it keeps its state. With 5 items, it shows while the position (1 at the top)
        // is above 0.25.
        if (ListScrollBar.activeSelf && ListHeight > 0)
        {
            ShadowObject.SetActive(verticleScroll.scrollRect.verticalNormalizedPosition > ListHeight);
        }
    }
}
