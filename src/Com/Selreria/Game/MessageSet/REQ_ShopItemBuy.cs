/*
 * POST purchase request carrying the item code, order id, signed data with its signature, the
 * client platform, a BUYTYPE and the isCash and isQuizPoint flags. The constructor presets the
 * current user's id.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_ShopItemBuy : REQ_BaseMessage
    {
        public REQ_ShopItemBuy()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }

        public string itemCode;
        public string orderId;
        public string signedData;
        public string signature;
        public CLIENT_PLATFORM clientPlatform;


        public BUYTYPE buyType;
        public bool isCash;
        public bool isQuizPoint;
    }
}
