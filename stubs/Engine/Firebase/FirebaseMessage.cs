// Stand-in for the Firebase SDK's FirebaseMessage (the SDK is not available here).
namespace Firebase.Messaging
{
    public sealed class FirebaseMessage
    {
        public string From { get; internal set; }
    }
}
