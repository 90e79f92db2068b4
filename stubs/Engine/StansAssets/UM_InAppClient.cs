// Stand-in for Stan's Assets' in-app client (the plug-in is not available here): the store is not reached, so nothing is bought,
// unless a test has set UM_InAppPurchaseManager.TestStoreSellsEverything.
using System;

public class UM_InAppClient
{
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected
    {
        get { return UM_InAppPurchaseManager.TestStoreSellsEverything; }
    }

    public void Purchase(UM_InAppProduct product)
    {
        Purchase(product.id);
    }

    public void Purchase(string productId)
    {
        bool paid = UM_InAppPurchaseManager.TestStoreSellsEverything;
        UM_PurchaseResult result = new UM_PurchaseResult();
        result.isSuccess = paid;
        result.product = UM_InAppPurchaseManager.GetProductById(productId) ?? new UM_InAppProduct { id = productId };
        result.Google_PurchaseInfo = new GooglePurchaseTemplate();
        result.IOS_PurchaseInfo = new IOSStoreKitResult();
        UnityEngine.Host.Post(() =>
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(result);
            }
        });
    }
}
