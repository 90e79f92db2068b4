// Stand-in for Unity Ads' ShowResult (plug-in not available here).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
