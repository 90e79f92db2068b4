// Stand-in for Stan's Assets' UM_InAppPurchaseManager (the plug-in is not available here): billing answers unpaid.
using System.Collections.Generic;

public class UM_InAppPurchaseManager
{
    // Only a test sets this (and fills InAppProducts): then the store is reachable and every purchase is paid.
    public static bool TestStoreSellsEverything = false;

    private static readonly UM_InAppClient client = new UM_InAppClient();
    private static readonly List<UM_InAppProduct> inAppProducts = new List<UM_InAppProduct>();

    public static UM_InAppClient Client
    {
        get { return client; }
    }

    public static List<UM_InAppProduct> InAppProducts
    {
        get { return inAppProducts; }
    }

    public static UM_InAppProduct GetProductById(string id)
    {
        return inAppProducts.Find(p => p.id == id);
    }
}
