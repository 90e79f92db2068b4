// Stand-in for Stan's Assets' UM_PurchaseResult (the plug-in is not available here).
public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;

    public GooglePurchaseTemplate Google_PurchaseInfo { get; set; }

    public IOSStoreKitResult IOS_PurchaseInfo { get; set; }
}
