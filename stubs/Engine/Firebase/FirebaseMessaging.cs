// Stand-in for the Firebase SDK's FirebaseMessaging (the SDK is not available here): no token or message ever arrives.
using System;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
