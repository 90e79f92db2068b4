/*
 * Fills one shop row from Shop_Item and, when both the quiz button and QuizShop_Item are set, a
 * second quiz row from QuizShop_Item. Labels depend on the page name from Shop_Popup.GetPage().
 * Init sets the event badge, amount, bonus and price, shows the row and then runs QuizInit, which
 * repeats those steps for the quiz button.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;

public class ShopItemPrefab : MonoBehaviour {

    public Button ItemButton;
    public GameObject ItemEventObject;
    public GameObject ItemBonusObject;

    public Text ItemNumText;
    public Text ItemBonusText;

    public Text ItemPriceText;

    public Button QuizItemButton;
    public GameObject QuizItemEventObject;
    public GameObject QuizItemBonusObject;

    public Text QuizItemNumText;
    public Text QuizItemBonusText;

    public Text QuizItemPriceText;

    public ShopPopup Shop_Popup;
    public ShopItem Shop_Item;
    public ShopItem QuizShop_Item;
    public FBItemInfo FacebookInfo;

    private void Awake()
    {
        // Falls back to a Button on the same object when none is assigned.
        if (ItemButton == null)
        {
            ItemButton = gameObject.GetComponent<Button>();
        }
    }
    public void Init()
    {
        ItemEventObject.SetActive(Shop_Item.isEvent);
        ItemNumText.text = Helper.FormatComma(Shop_Item.itemValue);

        ItemBonusObject.SetActive(Shop_Item.addItemValue > 0);
        if (Shop_Item.addItemValue > 0)
        {
            // The colour tag opened here is closed by the page suffix, so only the bonus amount is
            // tinted and the unit word follows in the default colour.
            ItemBonusText.text = "<color=#142e4a>+" + Helper.FormatComma(Shop_Item.addItemValue);
            if (Shop_Popup.GetPage().Equals("Gem"))
            {
                ItemBonusText.text += "</color>GEM";
            } else if (Shop_Popup.GetPage().Equals("Gold"))
            {
                ItemBonusText.text += "</color>GOLD";
            } else if(Shop_Popup.GetPage().Equals("Vitamin"))
            {
                ItemBonusText.text += "</color>VITAMIN";
            }
        }

        // On the Gem page the price is set only in Windows or macOS standalone players with
        // FacebookInfo present; elsewhere the text keeps its current value.
        if (Shop_Popup.GetPage().Equals("Gem"))
        {
            if ((Application.platform.Equals(RuntimePlatform.WindowsPlayer) || Application.platform.Equals(RuntimePlatform.OSXPlayer)) && FacebookInfo != null)
            {
                ItemPriceText.text = FacebookInfo.price;
                // A leading non-digit, such as a currency sign, is tinted yellow and split off by
                // a space: "$4.99" becomes a yellow "$" followed by " 4.99".
                if((ItemPriceText.text[0] < '0' || ItemPriceText.text[0] > '9'))
                {
                    ItemPriceText.text = "<color=#FFF600>" + ItemPriceText.text[0] + "</color> " + ItemPriceText.text.Substring(1);
                }
            }
        }
        else
        {
            // Other pages show the item's in-game price with a yellow "ea" suffix.
            ItemPriceText.text = Helper.FormatComma(Shop_Item.itemPrice) + " <color=#FFF600>ea</color>";
        }
        gameObject.SetActive(true);

        if(QuizItemButton != null && QuizShop_Item != null)
        {
            QuizInit();
        }
    }
    public void QuizInit()
    {
        // The quiz button is enabled and shown on every QuizInit.
        QuizItemButton.enabled = true;
        QuizItemEventObject.SetActive(QuizShop_Item.isEvent);
        QuizItemNumText.text = Helper.FormatComma(QuizShop_Item.itemValue);

        QuizItemBonusObject.SetActive(QuizShop_Item.addItemValue > 0);
        if (QuizShop_Item.addItemValue > 0)
        {
            QuizItemBonusText.text = "<color=#142e4a>+" + Helper.FormatComma(QuizShop_Item.addItemValue);
            if (Shop_Popup.GetPage().Equals("Gem"))
            {
                QuizItemBonusText.text += "</color>GEM";
            }
            else if (Shop_Popup.GetPage().Equals("Gold"))
            {
                QuizItemBonusText.text += "</color>GOLD";
            }
            else if (Shop_Popup.GetPage().Equals("Vitamin"))
            {
                QuizItemBonusText.text += "</color>VITAMIN";
            }
        }

        if (Shop_Popup.GetPage().Equals("Gem"))
        {
            // On the Gem page the quiz price becomes a plain number only off Android and iOS and
            // while the in-app purchase client is not connected; otherwise the text is left
            // unchanged.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && !UM_InAppPurchaseManager.Client.IsConnected)
            {
                QuizItemPriceText.text = Helper.FormatComma(QuizShop_Item.itemPrice);
            }
        }
        else
        {
            // Other pages use a yellow "pt" suffix for the quiz price.
            QuizItemPriceText.text = Helper.FormatComma(QuizShop_Item.itemPrice) + " <color=#FFF600>pt</color>";
        }
        QuizItemButton.gameObject.SetActive(true);
    }
}
