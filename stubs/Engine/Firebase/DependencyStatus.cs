// Stand-in for the Firebase SDK's DependencyStatus (the SDK is not available here).
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }
}
