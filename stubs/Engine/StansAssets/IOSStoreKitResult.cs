// Stand-in for Stan's Assets' IOSStoreKitResult (the plug-in is not available here).
public class IOSStoreKitResult
{
    public string TransactionIdentifier { get; internal set; }

    public string Receipt { get; internal set; }
}
