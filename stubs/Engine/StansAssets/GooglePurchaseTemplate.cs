// Stand-in for Stan's Assets' GooglePurchaseTemplate (the plug-in is not available here).
public class GooglePurchaseTemplate
{
    public string OrderId;
    public string OriginalJson;
    public string Signature;
}
