/*
 * Runs the in-game shop popup with Gem, Gold and Vitamin tabs and a strip of limited-offer
 * banners. Each tab's items are loaded from the server and placed into item prefabs before TapShow
 * reveals the page. Gem and limited offers are bought through a store: the Facebook canvas payment
 * on Windows/OSX players, and the UM_InAppPurchaseManager client on other builds. Gold and Vitamin
 * items are bought with gems or quiz points after a yes/no popup. Every purchase path ends in
 * PurchaseFinished, which posts to "shop", keeps the returned balances in afterResource, and plays
 * a fly-in animation that writes those balances into UserInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using System;
using Facebook.Unity;

public class ShopPopup : MonoBehaviour
{
	//MASTER
	MasterAgent Master;

	//POPUP
	public PopupManager Popup;

	/// <summary>
	/// Hidden in OnEnable and shown again only by TapShow, so the content appears only after an
	/// item list response with code 200.
	/// </summary>
	public GameObject ViewObject;

	//SHOP LIST
	public Button GemTapButton;
	public Button GoldTapButton;
	public Button VitaminTapButton;

	public Text GemTapText;
	public Text GoldTapText;
	public Text VitaminTapText;
	/// <summary>
	/// TapPressInit sets every tab to TapOffSprite, then TapShow gives only the selected tab
	/// TapOnSprite.
	/// </summary>
	public Sprite TapOnSprite;
	public Sprite TapOffSprite;

	public GameObject GemPage;
	public GameObject GemEventObject;
	/// <summary>
	/// BuyButtonSet loops the Gold and Vitamin arrays using GemItemPrefab.Length, so both must hold
	/// at least that many entries.
	/// </summary>
	public ShopItemPrefab[] GemItemPrefab;
	public RectTransform GemIconRect;
	/// <summary>
	/// Shown while the Facebook catalog loads on desktop players and hidden again at the end of
	/// SetFBItemPrice's request.
	/// </summary>
	public GameObject LoadingPanel;

	public GameObject GoldPage;
	public GameObject GoldEventObject;
	public ShopItemPrefab[] GoldItemPrefab;
	public RectTransform GoldIconRect;
	/// <summary>
	/// Covers the Gold page while the server reports the gold quiz shop as closed, and
	/// GoldLevelPrefab shows the opening grade and count.
	/// </summary>
	public GameObject GoldBlockObject;
	public LevelPrefab GoldLevelPrefab;

	public GameObject VitaminPage;
	public GameObject VitaminEventObject;
	public ShopItemPrefab[] VitaminItemPrefab;
	public RectTransform VitaminIconRect;
	public GameObject VitaminBlockObject;
	public LevelPrefab VitaminLevelPrefab;

	/// <summary>
	/// limitCode is the store product id, limitFBItemInfo is filled from the Facebook catalog in
	/// SetFBItemPrice, and limitGem, limitGold and limitVitamin set the reward effects.
	/// </summary>
	public List<LimitItems> LimitItemInfos;
	public RectTransform LimitItemRect;
	/// <summary>
	/// The active buttons in this array become Slider_Menu thumbnails, once, on the first OnEnable.
	/// </summary>
	public Button[] LimitItemList;

	/// <summary>
	/// Balances from the last successful purchase, in the order gem, gold, vitamin, quiz point, and
	/// copied into UserInfo by PlusUserResource when a positive counter plays.
	/// </summary>
	private long[] afterResource = new long[4];

	/// <summary>
	/// Equal to RGB 58, 149, 222 on a 0 to 255 scale and used for the labels of unselected tabs.
	/// </summary>
	private Color tapOffColor = new Color(58.0f/255f, 149.0f/255f, 222.0f/255f);

	public GameObject NoBannerObject;

	public SliderMenu Slider_Menu;
	public GameObject LimitEffects;

	//Effects
	public GameObject PlusParent;
	/// <summary>
	/// Indexed by buyPage (0 gem, 1 gold, 2 vitamin), and hidden or moved during the purchase
	/// animation.
	/// </summary>
	public GameObject[] Resources;
	/// <summary>
	/// Indexed by buyIndex; gives the start position of the flying icons for a regular slot.
	/// </summary>
	public RectTransform[] EffectPos;
	public RectTransform LimitEffectPos;
	/// <summary>
	/// Flight targets for each resource index; PickItemEffect spawns there as each icon arrives.
	/// </summary>
	public GameObject[] ToPositions;
	/// <summary>
	/// Counter text parents for index 0 gem, 1 gold, 2 vitamin and 3 quiz point; quiz point costs
	/// use index 3.
	/// </summary>
	public GameObject[] PlusTextPosition;
	/// <summary>
	/// Template icons that PlusAnimation clones ten times for each purchase.
	/// </summary>
	public RectTransform[] PlusEffects;
	public GameObject PickItemEffect;
	public GameObject PlusTextObejct;
	/// <summary>
	/// Two frames per page, read by ImageChange at the offset 2 * buyPage.
	/// </summary>
	public Sprite[] Sprites;
	public GameObject[] EffectParticles;

	/// <summary>
	/// Snapped to screen 1 when the popup opens on the Gold tab with isQuizPoint set.
	/// </summary>
	public ScrollSnapRect ScrollSnap_Rect;

	void Awake()
	{
		this.Master = MasterAgent.Instance;
	}

    [HideInInspector]
    public string ShowTapPage;
	private string TapPage;
	private ShopItem buyItem;
	[HideInInspector]
    public bool isQuizPoint;

	/// <summary>
	/// The current tab's server list. On Gold and Vitamin a 12-entry list holds six gem-priced
	/// items at 0..5 followed by six quiz-point items at 6..11.
	/// </summary>
	private List<ShopItem> PageItemList;
	/// <summary>
	/// Maps product_id to Facebook catalog info. While it is null or empty, OnEnable fetches it
	/// again on desktop players.
	/// </summary>
	private Dictionary<string, FBItemInfo> FBItem;

	/// <summary>
	/// Resource index taken from TapPage in SetPlusAnimation: 0 Gem, 1 Gold, 2 Vitamin.
	/// </summary>
	private int buyPage;
	/// <summary>
	/// Set to 0 for buys paid in gems or cash and 1 for buys paid in quiz points; it chooses the
	/// counter slot of the cost.
	/// </summary>
	private int buyTap;
	/// <summary>
	/// Position in PageItemList, or in LimitItemInfos when IsLimitBuy is set. Quiz point buys store
	/// slot+6 here, and SetPlusAnimation subtracts the 6 again.
	/// </summary>
	private int buyIndex;
	private float ListHeight;
	private int LimitVitamin;
	private long LimitGem;
	private long LimitGold;
	private long beforeResource;
	private bool isLimitInit;
	private bool IsShowGoldList;
	private bool IsShowVitaminList;
	/// <summary>
	/// Lets the store callback accept a result while a non-Gem tab is open, and switches the
	/// rewards to the limit-offer amounts.
	/// </summary>
	private bool IsLimitBuy;
	private bool IsQuizPointBuy;

	void OnEnable()
	{
		if (Popup == null)
		{
			Popup = PopupManager.Instance;
		}
		// The content stays hidden until a list request succeeds and TapShow turns it on.
		ViewObject.SetActive(false);
		// On Windows/OSX players the catalog loads when FBItem is empty. The touch block and
		// loading panel stay up until SetFBItemPrice's request returns.
		if ((Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
			&& (FBItem == null || FBItem.Count < 1))
		{
			Popup.TouchBlockEnable();
			LoadingPanel.SetActive(true);
			// Consumes pending Facebook purchases before the catalog request.
			FBItemConsume();

			FB.API ("app/products",
			        Facebook.Unity.HttpMethod.GET, 
			        result =>
			        {
													// Rebuilt on each response and keyed by product_id,
													// so a repeated product_id would make Add throw.
													FBItem = new Dictionary<string, FBItemInfo>();
													List<System.Object> tempData		= (List<System.Object>)((IDictionary<string, object>)result.ResultDictionary)["data"];
													foreach (System.Object items in tempData)
													{
														Dictionary<string, System.Object> _items	= (Dictionary<string, System.Object>)items;
														string productId							= _items["product_id"].ToString();
														FBItemInfo info							= new FBItemInfo();
														info.title									= _items["title"].ToString();
														info.productId								= _items["product_id"].ToString();
														info.productType							= _items["product_type"].ToString();
														info.description							= _items["description"].ToString();
														info.price									= _items["price"].ToString();
														info.priceAmountCents						= _items["price_amount_cents"].ToString();
														info.priceCurrencyCode						= _items["price_currency_code"].ToString();

				                        				FBItem.Add (productId, info);
				                    				}
													// Runs only once the catalog is filled, because
													// SetFBItemPrice reads FBItem for the limit offers
													// and Gem slots.
													SetFBItemPrice();
			        },
					null
			);
		}
		else
		{
			LoadingPanel.SetActive(false);
		}

		// Buy buttons that an earlier purchase left disabled are turned back on at each opening.
		BuyButtonSet(true);
		// The event badges stay off until the list response sets them.
		GemEventObject.SetActive(false);
		GoldEventObject.SetActive(false);
		VitaminEventObject.SetActive(false);

		if (string.IsNullOrEmpty (ShowTapPage))
		{
			ListTap("Gem");
		}
		else {
			ListTap(ShowTapPage);
			ShowTapPage = string.Empty;
		}
		// Runs on the first enable only. For example, with 3 of 5 banner buttons active,
		// Slider_Menu gets those 3 and NoBannerObject stays hidden; with none active,
		// NoBannerObject is shown.
		if (!isLimitInit) {
			isLimitInit = true;
			Slider_Menu.LevelThumbnails.RemoveRange (0, Slider_Menu.LevelThumbnails.Count);
			for (int count = 0; count < LimitItemList.Length; count++) {
				if (LimitItemList [count] != null && LimitItemList [count].gameObject.activeSelf) {
					Slider_Menu.LevelThumbnails.Add (LimitItemList [count]);
				}
			}
			LimitEffects.SetActive (LimitItemInfos.Count > 0);
			NoBannerObject.SetActive (Slider_Menu.LevelThumbnails.Count < 1);
			Slider_Menu.Init ();
		}
	}

	void OnDisable()
	{
		// Removes the store handler so a result that arrives after closing is not handled here;
		// removing a handler that was never added has no effect.
		if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.IPhonePlayer))
		{
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
		}
	}

	/// <summary>
	/// Returns the tab name that ListTap last selected.
	/// </summary>
	public string GetPage()
	{
		return this.TapPage;
	}

	/// <summary>
	/// Taps the press init.
	/// </summary>
	private void TapPressInit()
	{
		// Resets all three tabs to unselected; TapShow then highlights one of them.
		GemPage.SetActive(false);
		GoldPage.SetActive(false);
		VitaminPage.SetActive(false);

		GemTapButton.image.sprite = TapOffSprite;
		GoldTapButton.image.sprite = TapOffSprite;
		VitaminTapButton.image.sprite = TapOffSprite;

		GemTapText.color = tapOffColor;
		GoldTapText.color = tapOffColor;
		VitaminTapText.color = tapOffColor;
	}

	public void ListTap(string page)
	{
		// The tabs stay disabled until the list response, which re-enables all but the selected
		// tab.
		GemTapButton.interactable = false;
		GoldTapButton.interactable = false;
		VitaminTapButton.interactable = false;

		// Expected values are "Gem", "Gold" and "Vitamin". Any other name requests that path,
		// fills the Gem prefabs and highlights no tab.
		TapPage = page;
		Request_ShopItemList();
	}

	/// <summary>
	/// Taps the show.
	/// </summary>
	void TapShow()
	{
		// Resets every icon to normal size; the selected tab's icon is then scaled up by 1.4.
		GemIconRect.localScale = Vector3.one;
		GoldIconRect.localScale = Vector3.one;
		VitaminIconRect.localScale = Vector3.one;

		TapPressInit();

		if (TapPage.Equals("Gem"))
		{
			GemIconRect.localScale = Vector3.one * 1.4f;
			GemTapButton.image.sprite = TapOnSprite;
			GemTapText.color = Color.white;
			GemPage.SetActive(true);
		}
		else if (TapPage.Equals("Gold"))
		{
			GoldIconRect.localScale = Vector3.one * 1.4f;
			GoldTapButton.image.sprite = TapOnSprite;
			GoldTapText.color = Color.white;
			GoldPage.SetActive(true);
		}
		else if (TapPage.Equals("Vitamin"))
		{
			VitaminIconRect.localScale = Vector3.one * 1.4f;
			VitaminTapButton.image.sprite = TapOnSprite;
			VitaminTapText.color = Color.white;
			VitaminPage.SetActive(true);
		}

		ViewObject.SetActive(true);

		// Applies once only: if the tab is Gold, the scroll view snaps to screen 1.
		if (isQuizPoint)
		{
			isQuizPoint = false;
			if (TapPage.Equals("Gold"))
			{
				ScrollSnap_Rect.ScreenMove(1);
			}
		}
	}

	/// <summary>
	/// Turns the Button component of every banner and every item slot on or off, so no second
	/// purchase can start while one is pending.
	/// </summary>
	void BuyButtonSet(bool value)
	{
		for (int i = 0; i < LimitItemList.Length; i++)
		{
			LimitItemList[i].enabled = value;
		}

		for (int i = 0; i < GemItemPrefab.Length; i++)
		{
			GemItemPrefab[i].ItemButton.enabled = value;
			GoldItemPrefab[i].ItemButton.enabled = value;
			VitaminItemPrefab[i].ItemButton.enabled = value;
		}
	}

	/// <summary>
	/// Requests the item list.
	/// </summary>
	public void Request_ShopItemList()
	{
		// Picks the prefab array for the current tab and falls back to the Gem prefabs.
		ShopItemPrefab[] tempItemPrefab = GemItemPrefab;
		if (TapPage.Equals("Gold"))
		{
			tempItemPrefab = GoldItemPrefab;
		}
		else if (TapPage.Equals("Vitamin"))
		{
			tempItemPrefab = VitaminItemPrefab;
		}

		// Hides every slot before the request; the callback then assigns items to the slots it
		// fills and calls Init on them.
		for (int j = 0; j < tempItemPrefab.Length; j++)
		{
			tempItemPrefab[j].gameObject.SetActive(false);
		}

		// The callback runs for any status: the tab buttons and quiz lock overlays are updated
		// before code 200 is checked.
		this.Master.HttpGetSend<RES_ShopItemList>("shop/" + UserInfo.userId + "/" + TapPage, 
			(RES_ShopItemList res, int code) => {

			GemTapButton.interactable = !TapPage.Equals("Gem");
			GoldTapButton.interactable = !TapPage.Equals("Gold");
			VitaminTapButton.interactable = !TapPage.Equals("Vitamin");

			if (GoldBlockObject != null)
			{
					GoldLevelPrefab.SetLevel(res.quizOpenGrade, res.quizOpenCount, false, true);
					GoldBlockObject.SetActive(!res.isGoldQuizOpen);
			}

			if (VitaminBlockObject != null)
			{
					VitaminLevelPrefab.SetLevel(res.quizOpenGrade, res.quizOpenCount, false, true);
					VitaminBlockObject.SetActive(!res.isVitaminQuizOpen);
			}

			if (code.Equals (200))
			{
					GemEventObject.SetActive(res.isGemEvent);
					GoldEventObject.SetActive(res.isGoldEvent);
					VitaminEventObject.SetActive(res.isVitaminEvent);

					PageItemList = res.itemList;
					// A list of fewer than seven items fills slots one to one, so 5 items fill
					// slots 0..4. A longer list is used only on Gold or Vitamin and only at
					// exactly 12 items; any other length leaves the slots unfilled.
					if (PageItemList.Count < 7)
					{
						for (int i = 0; i < PageItemList.Count; i++)
						{
							tempItemPrefab[i].Shop_Item = PageItemList[i];
							tempItemPrefab[i].Init();
						}
					}
					else if (!TapPage.Equals("Gem"))
					{
						if (PageItemList.Count.Equals(6 * 2))
						{
                            // Count * 0.5f is 6, so slot i gets item i and quiz item i+6; for
                            // example, slot 2 pairs items 2 and 8.
                            for (int i = 0; i < PageItemList.Count * 0.5f; i++)
							{
								tempItemPrefab[i].Shop_Item = PageItemList[i];
								tempItemPrefab[i].QuizShop_Item = PageItemList[i + 6];
								tempItemPrefab[i].Init();
							}
						}
					}

				// Called only on code 200, so a failed request leaves the content hidden.
				TapShow();
			}

		});
	}

	/// <summary>
	/// index is a position in LimitItemInfos. IsLimitBuy routes the store callback and the rewards
	/// to the limit-offer values.
	/// </summary>
	public void LimitItemBuy(int index)
	{
		Master.ButtonSoundPlay();
		this.IsLimitBuy = true;
		this.IsQuizPointBuy = false;
		buyTap = 0;
		buyIndex = index;

		BuyButtonSet(false);

		if (Application.platform.Equals(RuntimePlatform.WindowsPlayer)
			|| Application.platform.Equals(RuntimePlatform.OSXPlayer))
		{
			// On desktop the offer needs the Facebook product that SetFBItemPrice assigned. A
			// missing catalog entry, or an index past the list, fails at once.
			if (LimitItemInfos != null
					&& index < LimitItemInfos.Count
					&& LimitItemInfos [index].limitFBItemInfo != null)
			{
				FBPayWithProductId (LimitItemInfos [index].limitFBItemInfo.productId);
			}
			else
			{
				BuyButtonSet(true);
				Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
			}
        }
        else
        {
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				// limitCode is looked up as the store product id. The handler is attached just
				// before Purchase and removes itself when the result arrives.
				UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById (LimitItemInfos [index].limitCode);
	            if (product != null)
	            {
	                UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
	                UM_InAppPurchaseManager.Client.Purchase(product);
	            }
			}
			else
			{
				BuyButtonSet(true);
				Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
			}
        }
    }

	/// <summary>
	/// index is the slot on the current tab. Gem slots go to the store for this platform, while
	/// Gold and Vitamin slots spend gems after a confirm popup.
	/// </summary>
	public void ItemBuy(int index)
	{
		Master.ButtonSoundPlay();
		IsLimitBuy = false;
		IsQuizPointBuy = false;
		buyTap = 0;
		buyIndex = index;

		BuyButtonSet(false);

		// In the editor no store is used: every tab, Gem included, posts a non-cash request after
		// the yes/no popup.
		if (Application.isEditor)
		{
			buyItem = PageItemList[index];
			REQ_ShopItemBuy itemBuy 	= new REQ_ShopItemBuy();
			itemBuy.itemCode			= buyItem.itemCode;
			itemBuy.isCash				= false;
			// The popup key is built from the tab name and the one-based slot; for example, Gold
			// slot 2 gives "shop.showBuyGold3".
			Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.showBuy" + TapPage + (index + 1)), false, POPUP_TYPE.YES_NO
				, new UnityEngine.Events.UnityAction(delegate () {
					PurchaseFinished (itemBuy);
				}), new UnityEngine.Events.UnityAction(delegate () {
					BuyButtonSet(true);
					Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
				})
			);
			return;
		}

		// Gold and Vitamin items cost gems. If itemPrice is 50 and userGem is 30, the popup offers
		// to open the Gem shop instead.
		if (!TapPage.Equals("Gem"))
        {
			if (PageItemList[index].itemPrice > UserInfo.userGem)
            {
                BuyButtonSet(true);
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.notEnoughGem"), false, POPUP_TYPE.YES_NO,
                    new UnityEngine.Events.UnityAction(delegate () {
                        Popup.Lobby.ResourceShopClick("Gem");
					})
                );
                return;
            }
        }

		// On mobile, InAppProducts is indexed by slot, so its order must match the order of the
		// Gem slots.
		if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.IPhonePlayer))
		{
			if (TapPage.Equals("Gem"))
			{   
				if (UM_InAppPurchaseManager.Client.IsConnected)
				{
					UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
					UM_InAppPurchaseManager.Client.Purchase(UM_InAppPurchaseManager.InAppProducts [index].id);
				}
				else
				{
					BuyButtonSet(true);
					Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
				}
				return;
			}
		}

		// On desktop, the Gem item code itself is used as the Facebook product id.
		if (Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer))
		{
			if (TapPage.Equals("Gem"))
			{
				buyItem = PageItemList[index];
				FBPayWithProductId (PageItemList [index].itemCode);
				return;
			}
		}

        // Reached on other platforms, and takes the same store path as mobile for Gem.
        if (TapPage.Equals("Gem"))
        {
			if (!UM_InAppPurchaseManager.Client.IsConnected)
			{
				BuyButtonSet(true);
				Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
			}
			else
			{
	            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
	            UM_InAppPurchaseManager.Client.Purchase(UM_InAppPurchaseManager.InAppProducts[index].id);
	        }
        }
        else
        {
            // Other tabs on a device show the same confirm popup. The server checks the gem
            // balance again and may answer NOT_ENOUGH_USERGEM.
            buyItem = PageItemList[index];

            
            REQ_ShopItemBuy itemBuy = new REQ_ShopItemBuy();
            itemBuy.itemCode = buyItem.itemCode;
            itemBuy.isCash = false;
            Popup.CustomPopupOpen(
				I2.Loc.ScriptLocalization.Get("shop.showBuy" + TapPage + (index + 1)), false, POPUP_TYPE.YES_NO
                , new UnityEngine.Events.UnityAction(delegate () {
                    PurchaseFinished (itemBuy);
                })
			, new UnityEngine.Events.UnityAction(delegate () {
					BuyButtonSet(true);
					Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
				})
            );
        }
    }

	/// <summary>
	/// index is slot 0..5, and buyIndex becomes index+6 to reach the quiz-point half of the list;
	/// for example, slot 1 buys PageItemList[7].
	/// </summary>
	public void QuizPointItemBuy(int index)
	{
		Master.ButtonSoundPlay();
		IsLimitBuy = false;
		this.IsQuizPointBuy = true;
		buyTap = 1;
		this.buyIndex = index + 6;

		BuyButtonSet(false);

		if (!TapPage.Equals("Gem"))
		{
			// The item price is checked against the quiz point balance before any popup asks to
			// confirm.
			if (PageItemList[buyIndex].itemPrice > UserInfo.userQuizPoint)
			{
				BuyButtonSet(true);
				Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.notEnoughQuizPoint"), false);
			}
			else if (!TapPage.Equals("Gem"))
			{
				buyItem = PageItemList[buyIndex];
				
				REQ_ShopItemBuy itemBuy = new REQ_ShopItemBuy();
				itemBuy.itemCode = buyItem.itemCode;
				itemBuy.isCash = false;
				// The key uses buyIndex+1, so slot 1 uses the suffix 8.
				Popup.CustomPopupOpen(
					I2.Loc.ScriptLocalization.Get("shop.showBuy" + TapPage + (this.buyIndex + 1)), false, POPUP_TYPE.YES_NO
					, new UnityEngine.Events.UnityAction(delegate () {
						PurchaseFinished (itemBuy);
					})
				, new UnityEngine.Events.UnityAction(delegate () {
						BuyButtonSet(true);
						Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
					})
				);
			}
		}
	}

	/// <summary>
	/// Requests the Gem list apart from the current tab and links Facebook catalog entries to the
	/// limit offers and Gem slots. Every limitCode and Gem item code must exist in FBItem, because
	/// the dictionary indexer throws on a missing key.
	/// </summary>
	void SetFBItemPrice()
    {
        for (int i = 0; i < GemItemPrefab.Length; i++)
        {
            GemItemPrefab[i].gameObject.SetActive(false);
        }

        this.Master.HttpGetSend<RES_ShopItemList>("shop/" + UserInfo.userId + "/" + "Gem", 
			(RES_ShopItemList res, int code) => {

				if (code.Equals (200))
				{
					// PageItemList is replaced only while Gem is selected, so another tab's loaded
					// list is kept.
					if (TapPage.Equals("Gem"))
					{
						PageItemList = res.itemList;
					}

                    for (int i = 0; i < LimitItemInfos.Count; i++)
                    {
                            LimitItemInfos[i].limitFBItemInfo = FBItem[LimitItemInfos[i].limitCode];
                    }

					// Only as many slots as the response holds are shown; the others stay hidden
					// from the loop above.
					for (int i = 0; i < res.itemList.Count; i++)
	                {
	                    GemItemPrefab[i].gameObject.SetActive(true);
	                    GemItemPrefab[i].Shop_Item = res.itemList[i];
	                    if (Application.platform.Equals(RuntimePlatform.WindowsPlayer) ||
	                            Application.platform.Equals(RuntimePlatform.OSXPlayer))
	                    {
	                        // On desktop the same entry goes into both item fields, and
	                        // FacebookInfo carries the catalog price.
	                        GemItemPrefab[i].QuizShop_Item = res.itemList[i];
	                        GemItemPrefab[i].FacebookInfo = FBItem[res.itemList[i].itemCode];
	                    }
	                    GemItemPrefab[i].Init();
	                }
				}

	            // Runs for any status code, so the loading panel and touch block from OnEnable are
	            // always removed.
	            LoadingPanel.SetActive(false);
	            Popup.PopupClose(Popup.TouchBlockObject);

        	});
    }

    /// <summary>
    /// Starts a Facebook canvas payment for one unit of itemId, and the callback decides between a
    /// server post and a failure popup.
    /// </summary>
    void FBPayWithProductId(string itemId)
    {
        FB.Canvas.PayWithProductId(
            productId:itemId,
            action:"purchaseiap",
            quantity:1,
            callback: FBResult =>
            {
                // The payment counts as done only when payment_id is present and not empty;
                // anything else counts as failed or cancelled.
                if (FBResult.ResultDictionary != null
                    && ((IDictionary<string, object>)FBResult.ResultDictionary).ContainsKey("payment_id")
                    && ((IDictionary<string, object>)FBResult.ResultDictionary)["payment_id"] != null 
                    && !string.IsNullOrEmpty(((IDictionary<string, object>)FBResult.ResultDictionary)["payment_id"].ToString()) )
                {
                    REQ_ShopItemBuy itemBuy 	= new REQ_ShopItemBuy();
                    itemBuy.itemCode			= itemId;
                    itemBuy.isCash				= true;
                    // payment_id becomes the order id, and signed_request fills both signedData
                    // and signature.
                    itemBuy.orderId        		= ((IDictionary<string, object>)FBResult.ResultDictionary)["payment_id"].ToString();
                    itemBuy.signedData     		= ((IDictionary<string, object>)FBResult.ResultDictionary)["signed_request"].ToString();
					itemBuy.signature     		= ((IDictionary<string, object>)FBResult.ResultDictionary)["signed_request"].ToString();
					PurchaseFinished(itemBuy);
					// The listed purchases are consumed after the order is handed to
					// PurchaseFinished.
					FBItemConsume();
                }
                else
                {
                    BuyButtonSet(true);
                    Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
                }
            }
        );
    }

	/// <summary>
	/// Lists the app's purchases for the current access token and posts a consume call for each
	/// purchase_token; the consume replies are ignored.
	/// </summary>
	void FBItemConsume()
	{
		FB.API("/app/purchases?access_token=" + SA.Common.Pattern.Singleton<SPFacebook>.Instance.AccessToken, Facebook.Unity.HttpMethod.GET, FBResult =>
		{
				// The "data" array of the response must be present, because the cast reads it
				// directly.
				List<System.Object> tempData2		= (List<System.Object>)((IDictionary<string, object>)FBResult.ResultDictionary)["data"];
				foreach (System.Object item in tempData2)
				{
					Dictionary<string, System.Object> _item	= (Dictionary<string, System.Object>)item;
					string purchaseToken							= _item["purchase_token"].ToString();
					WWWForm wwwForm = new WWWForm();
                	wwwForm.AddField("access_token", SA.Common.Pattern.Singleton<SPFacebook>.Instance.AccessToken);
                	FB.API(String.Format("/{0}/consume"
		                                , purchaseToken),
		                	Facebook.Unity.HttpMethod.POST,
		                	result =>
		                	{
						                return;
		                	},
		                	wwwForm);
				}
			}, null
		);
	}

	/// <summary>
	/// Handles one store result for each subscription. Success is accepted only on the Gem tab or
	/// for a limit offer, and exceptions are logged to the console and through Master.LogError.
	/// </summary>
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		try {
			// Removed first so that the next purchase subscribes again and no result is handled
			// twice.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
			if (result.isSuccess)
			{
				if (TapPage.Equals("Gem") || IsLimitBuy)
				{
					REQ_ShopItemBuy itemBuy 	= new REQ_ShopItemBuy();
					itemBuy.itemCode			= result.product.id;
					itemBuy.isCash				= true;

					// Android sends the Google order id, original JSON and signature. iPhone sends
					// the transaction id and receipt with an empty signature. On other platforms
					// only the item code and isCash are set.
					if (Application.platform.Equals(RuntimePlatform.Android))
					{
						itemBuy.orderId        		= result.Google_PurchaseInfo.OrderId;
						itemBuy.signedData     		= result.Google_PurchaseInfo.OriginalJson;
						itemBuy.signature      		= result.Google_PurchaseInfo.Signature;
					}
					else if (Application.platform.Equals(RuntimePlatform.IPhonePlayer))
					{
						itemBuy.orderId        		= result.IOS_PurchaseInfo.TransactionIdentifier;
						itemBuy.signedData     		= result.IOS_PurchaseInfo.Receipt;
						itemBuy.signature      		= String.Empty;
					}
					PurchaseFinished(itemBuy);
				}
				else
				{
					BuyButtonSet(true);
                    buyItem = null;
					Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
				}
			}
			else
			{
				BuyButtonSet(true);
				buyItem = null;
				Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("shop.purchaseFailed"), false);
			}
		} catch (Exception e)
		{
			Debug.LogException (e);
			this.Master.LogError (e.ToString ());
		}
		
	}

	/// <summary>
	/// The shared endpoint for every purchase path: it adds the client platform and buy type, then
	/// posts to "shop".
	/// </summary>
	void PurchaseFinished(REQ_ShopItemBuy itemBuy)
	{
		itemBuy.clientPlatform 			= Global.GetCurrentClientPlatForm;
		itemBuy.buyType					= Global.GetBuyType;

		this.Master.isHttpError = true;

		this.Master.HttpPostSend<RES_ShopItemBuy>("shop", itemBuy, 
			(RES_ShopItemBuy res, int code) => {
				
				BuyButtonSet(true);

				// A reply is used only with code 200 and a matching userId; otherwise only the
				// buttons are re-enabled.
				if (code.Equals (200) && res.userId.Equals (UserInfo.userId)) {
							if (res.result.Equals ("OK")) {
								// Gem and quiz point go into UserInfo at once. Gold and vitamin
								// wait until PlusUserResource copies afterResource after the
								// animation.
								this.afterResource [0] = res.userGem;
								this.afterResource [1] = res.userGold;
								this.afterResource [2] = res.userVitamin;
								this.afterResource [3] = res.userQuizPoint;
								UserInfo.userGem = res.userGem;
								UserInfo.userQuizPoint = res.userQuizPoint;
								Popup.CustomPopupOpen (I2.Loc.ScriptLocalization.Get ("shop.purchaseSuccess"), false, POPUP_TYPE.OK_ONLY
                    , new UnityEngine.Events.UnityAction (delegate () {
										SetPlusAnimation ();
									}));
							} else if (res.result.Equals ("NOT_ENOUGH_USERGEM")) {
								Popup.CustomPopupOpen (I2.Loc.ScriptLocalization.Get ("common.notEnoughGem"), false, POPUP_TYPE.YES_NO
                    , new UnityEngine.Events.UnityAction (delegate () {
										Popup.Lobby.ResourceShopClick ("Gem");
									})
								);
							} else if (res.result.Equals ("NOT_ENOUGH_QUIZPOINT")) {
								Popup.CustomPopupOpen (I2.Loc.ScriptLocalization.Get ("common.notEnoughQuizPoint"), false);
							} else {
								// Any other result string is shown through the localization key
								// "shop." plus that result.
								Popup.CustomPopupOpen (I2.Loc.ScriptLocalization.Get ("shop." + res.result), false);
							}
						}

			});
	}

	/// <summary>
	/// Runs when the success popup's OK is pressed, and blocks touches while the effects play.
	/// </summary>
	void SetPlusAnimation()
	{
		Popup.PopupClose(Popup.Loading_Panel);

		Popup.TouchBlockEnable();

		// Limit offers play a particle and a counter for each reward above zero at LimitEffectPos,
		// and the PlusAnimation coroutine is not started.
		if (this.IsLimitBuy)
		{
			if (LimitItemInfos[buyIndex].limitGem > 0)
            {
                EffectParticle(0, LimitEffectPos.gameObject, LimitItemInfos[buyIndex].limitGem);
            }

            if (LimitItemInfos[buyIndex].limitGold > 0)
            {
                EffectParticle(1, LimitEffectPos.gameObject, LimitItemInfos[buyIndex].limitGold);
            }

			if (LimitItemInfos[buyIndex].limitVitamin > 0)
            {
                EffectParticle(2, LimitEffectPos.gameObject, LimitItemInfos[buyIndex].limitVitamin);
			}
		}
		else
		{
			if (this.IsQuizPointBuy)
			{
				// Returns buyIndex to the slot number 0..5 that EffectPos uses.
				this.buyIndex -= 6;
			}
			
			buyPage = 0;
			if (TapPage.Equals("Gold")) {
				buyPage = 1;
			} else if (TapPage.Equals("Vitamin")) {
				buyPage = 2;
			}

			Resources [buyPage].SetActive (false);

			// Gold and Vitamin show the cost first as a negative counter: a 30-gem item shows -30
			// under index 0, or under index 3 when paid in quiz points.
			if (buyPage > 0) {
				if (this.buyTap.Equals(0))
				{
					PlusUserResource (PageItemList [buyIndex].itemPrice * -1, 0);
				}
				else if (this.buyTap.Equals(1))
				{
					PlusUserResource (PageItemList [buyIndex].itemPrice * -1, 3);
				}
			}
			// Started by name, with buyPage passed as the coroutine's single argument.
			StartCoroutine ("PlusAnimation", buyPage);
		}
	}

    /// <summary>
    /// Spawns a particle at effectParent and a floating counter under the lobby's text position. A
    /// value of 0 returns at once, and the lobby is found by the object name "LobbyManager" when it
    /// is unset.
    /// </summary>
    void EffectParticle(int index, GameObject effectParent, long plusValue)
    {
        if (plusValue == 0) return;
        if (Popup.Lobby == null)
        {
            Popup.Lobby = GameObject.Find("LobbyManager").GetComponent<LobbyManager>();
        }
		GameObject particle = Instantiate(EffectParticles[index]) as GameObject;
		particle.SetParent(effectParent);
        particle.rectTransform().anchoredPosition = Vector3.zero;
        particle.rectTransform().anchoredPosition = new Vector3(0.0f, -10.0f, 0.0f);
        particle.localScale(Vector3.one);
		GameObject chipPrefab = Instantiate(Popup.Lobby.PlusTextObject) as GameObject;
		chipPrefab.SetParent(Popup.Lobby.PlusTextPosition[index]);
        chipPrefab.transform.localScale = Vector3.one;
        chipPrefab.rectTransform().sizeDelta = new Vector2(121, 50);
        // Index 2 uses a centred pivot and text, while the other indexes anchor at the bottom
        // right.
        if (!index.Equals(2))
        {
            chipPrefab.rectTransform().pivot = new Vector2(1f, 0.0f);
        }
        else
        {
            chipPrefab.rectTransform().pivot = new Vector2(0.5f, 0.5f);
            chipPrefab.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        }

        chipPrefab.rectTransform().anchoredPosition = Vector3.zero;

		// The scheduled 1.5 s destroy backs up the tween below, which destroys the counter after
		// 0.5 s.
		Destroy(chipPrefab, 1.5f);

        // Positive values get a "+" prefix. Negative values keep their own minus sign and take the
        // minus colours.
        if (plusValue > 0)
        {
            chipPrefab.GetComponent<Text>().text = "+" + plusValue.FormatComma();
        }
        else if (plusValue < 0)
        {
            chipPrefab.GetComponent<Text>().text = plusValue.FormatComma();
            chipPrefab.GetComponent<Text>().color = Helper.MinusTextColor;
            chipPrefab.GetComponent<Outline>().effectColor = Helper.MinusOutColor;
        }
        Popup.Lobby.GetUserInfoRefresh();
        chipPrefab.rectTransform().DOAnchorPos(new Vector2(0.0f, 25.0f), 0.5f).OnComplete(delegate () {
            Destroy(chipPrefab);
        });
    }

	/// <summary>
	/// Spawns ten icons with waits of 0.14, 0.13 … 0.05 s, about 0.95 s in all. It then waits 0.75
	/// s more before showing the gain counter.
	/// </summary>
	IEnumerator PlusAnimation(int buyTapNum)
	{
		int index = 10;
		float delay = 0.15f;

		while (index > 0)
		{
			GameObject pageObject = Instantiate (PlusEffects[buyTapNum].gameObject) as GameObject;
			pageObject.SetParent (PlusParent);
			pageObject.name = "Plus_" + index;
			if (this.IsLimitBuy)
			{
				pageObject.rectTransform().localPosition = LimitEffectPos.localPosition;
			}
			else
			{
				pageObject.rectTransform().localPosition = EffectPos[buyIndex].localPosition;
			}

			// The matching Resources object is moved to the slot's start position on each pass.
			Resources [buyTapNum].rectTransform().localPosition = EffectPos[buyIndex].localPosition;

			// Each icon lives 0.8 s, the length of ScaleChange's two 0.4 s steps, while its flight
			// takes 0.78 s, or 0.7 s for a limit offer.
			Destroy (pageObject, 0.8f);

			// Gold icons grow to 1.75 and the others to 1.5, then all shrink to 0.1.
			if (buyTapNum.Equals(1))
			{
				StartCoroutine (ScaleChange (pageObject.rectTransform (), 1.75f));
			}
			else {
				StartCoroutine (ScaleChange (pageObject.rectTransform (), 1.5f));
			}

			// Vitamin icons rotate by -90 degrees after 0.2 s, while gem and gold icons swap
			// sprites through ImageChange.
			if (buyTapNum.Equals(2))
			{
				pageObject.rectTransform().DORotateQuaternion(Quaternion.Euler(0, 0, -90), 0.4f).SetDelay(0.2f);
			}
			else if (buyTapNum.Equals(0) || buyTapNum.Equals(1))
			{
				StartCoroutine("ImageChange", pageObject.GetComponent<Image>());
			}

			pageObject.transform.DOMove (ToPositions[buyTapNum].transform.position, IsLimitBuy ? 0.7f : 0.78f)
			.OnComplete(() =>
				{
					GameObject coinPop = Instantiate (PickItemEffect) as GameObject;
					coinPop.SetParent (ToPositions[buyTapNum].transform);
					coinPop.rectTransform().anchoredPosition = new Vector3(0.0f, -10.0f, 0.0f);
					coinPop.localScale(Vector3.one);
				});

			// The gap between spawns shrinks by 0.01 s before each wait, so the icons come faster
			// toward the end.
			delay -= 0.01f;
			index--;
			yield return new WaitForSeconds (delay);
		}

		yield return new WaitForSeconds (0.75f);

		if (this.IsLimitBuy)
		{
			if (LimitItemInfos [buyIndex].limitGem > 0)
			{
				PlusUserResource (LimitItemInfos [buyIndex].limitGem, 0);
			}
			if (LimitItemInfos [buyIndex].limitGold > 0)
			{
				PlusUserResource (LimitItemInfos [buyIndex].limitGold, 1);
			}
			if (LimitItemInfos [buyIndex].limitVitamin > 0)
			{
				PlusUserResource (LimitItemInfos [buyIndex].limitVitamin, 2);
			}
		}
		else {
			// The gain is itemValue plus addItemValue; for example, 1000 + 200 shows "+1,200" and
			// commits the stored balances.
			PlusUserResource (PageItemList [buyIndex].itemValue + PageItemList [buyIndex].addItemValue, buyTapNum);
		}
	}

	/// <summary>
	/// Every 0.4 s sets the sprite from the page's pair in Sprites. The loop ends once the icon is
	/// destroyed, because Unity's overloaded equality then reports the Image as null.
	/// </summary>
	IEnumerator ImageChange(Image image)
	{
		int index = 0;

		while (image!=null)
		{
			yield return new WaitForSeconds(0.4f);

			if (image != null)
			{
				image.sprite = Sprites[index + (2*buyPage)];
			}
		}
	}

	/// <summary>
	/// Grows to scale over 0.4 s, then shrinks to 0.1 over another 0.4 s, 0.8 s in total.
	/// </summary>
	IEnumerator ScaleChange(RectTransform rect, float scale)
	{
		rect.DOScale(scale, 0.4f);
		yield return new WaitForSeconds(0.4f);
		rect.DOScale(0.1f, 0.4f);
		yield return new WaitForSeconds(0.4f);
	}

	/// <summary>
	/// page picks the counter slot (0 gem, 1 gold, 2 vitamin, 3 quiz point). A positive value
	/// commits afterResource into UserInfo and lifts the touch block, while a negative value only
	/// shows the cost.
	/// </summary>
	public void PlusUserResource(long plusValue, int page)
	{
		GameObject chipPrefab = Instantiate (PlusTextObejct) as GameObject;
		chipPrefab.SetParent (PlusTextPosition[page]);
		chipPrefab.transform.localScale = Vector3.one;
		chipPrefab.rectTransform().sizeDelta = new Vector2(121, 50);
		if (!page.Equals(2))
		{
			chipPrefab.rectTransform().pivot = new Vector2(1f, 0.0f);
		}
		else {
			chipPrefab.rectTransform().pivot = Vector2.one * 0.5f;
			chipPrefab.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		}

			chipPrefab.rectTransform ().anchoredPosition = Vector3.zero;
	

		Destroy (chipPrefab, 1.5f);

		if (plusValue > 0)
		{
			chipPrefab.GetComponent <Text> ().text = "+" + plusValue.FormatComma();
			UserInfo.userGem = afterResource[0];
			UserInfo.userGold = afterResource[1];
			// UserInfo keeps vitamin as an int, so the long from afterResource is cast.
			UserInfo.userVitamin = (int)afterResource[2];
			UserInfo.userQuizPoint = afterResource[3];
			Popup.PopupClose(Popup.TouchBlockObject);
		}
		else if (plusValue < 0)
		{
			chipPrefab.GetComponent <Text> ().text = plusValue.FormatComma();
			chipPrefab.GetComponent <Text> ().color = Helper.MinusTextColor;
			chipPrefab.GetComponent <Outline> ().effectColor = Helper.MinusOutColor;
		}

		// Runs for both signs, so the cost counter also refreshes the user info.
		Master.GetUserInfoRefresh();

		chipPrefab.rectTransform ().DOAnchorPos (new Vector2 (0.0f, 25.0f), 0.5f).OnComplete (() => {
			Destroy (chipPrefab);
		});
	}
}
