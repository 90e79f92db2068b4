/*
 * Shop response with gem, gold and vitamin event flags, a quiz-open grade, count and flags, a list
 * of ShopItem entries, a list of LimitItems, and a result. Each ShopItem has a long price with
 * integer base and added values. Each LimitItems entry carries a remaining time, gem, gold and
 * vitamin amounts, and an FBItemInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_ShopItemList : RES_BaseMessage
    {
        public bool isGemEvent;
        public bool isGoldEvent;
        public bool isVitaminEvent;
        public string quizOpenGrade;
        public int quizOpenCount;
        public bool isGoldQuizOpen;
        public bool isVitaminQuizOpen;
        public List<LimitItems> limitItemList;
        public List<ShopItem> itemList;
        public string result;
    }

    public class ShopItem
    {
        public string itemCode;
        public string itemName;
        public long itemPrice;
        public string itemType;
        public int itemValue;
        public int addItemValue;
        public bool isEvent;
    }

    public class LimitItems
    {
        public string limitCode;
        public string limitImage;
        public long limitRemain;
        public long limitGem;
        public long limitGold;
        public int limitVitamin;
        public FBItemInfo limitFBItemInfo;
    }

    public class FBItemInfo
    {
        public string title;
        public string productId;
        public string productType;

        public string description;
        public string price;
        /// <summary>
        /// Every FBItemInfo value, including price and priceAmountCents, is a string, so amounts
        /// must be parsed before doing arithmetic.
        /// </summary>
        public string priceAmountCents;
        public string priceCurrencyCode;
    }
}
