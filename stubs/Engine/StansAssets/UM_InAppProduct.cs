// Stand-in for Stan's Assets' UM_InAppProduct (the plug-in is not available here).
public class UM_InAppProduct
{
    public string id { get; set; }
}
