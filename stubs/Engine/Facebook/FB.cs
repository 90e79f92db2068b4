// Stand-in for the Facebook SDK's FB (the SDK is not available here): graph calls answer empty, payments answer unpaid, on the frame loop's thread.
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static void ActivateApp()
        {
            // Only logs; the SDK records an app-activation event.
            Debug.Log("FB.ActivateApp");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Debug.Log("FB.API " + method + " " + query);
            if (callback != null)
            {
                Host.Post(() => callback(new EmptyResult()));
            }
        }

        public sealed class Canvas
        {
            // No payment is made: the answer carries no payment_id.
            public static void PayWithProductId(string productId, string action = "purchaseiap", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                Debug.Log("FB.Canvas.PayWithProductId " + productId + ": not paid");
                if (callback != null)
                {
                    Host.Post(() => callback(new EmptyResult()));
                }
            }
        }
    }
}
