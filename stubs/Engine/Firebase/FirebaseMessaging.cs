// Stand-in for the Firebase SDK's FirebaseMessaging (the SDK is not available here): a handler added to TokenReceived
// gets this machine's registration token on the next frame; no message ever arrives.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> tokenReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                string token = "fcm" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("firebase:" + SystemInfo.deviceUniqueIdentifier)));
                Host.Post(() =>
                {
                    if (tokenReceived != null)
                    {
                        tokenReceived(null, new TokenReceivedEventArgs(token));
                    }
                });
            }
            remove
            {
                tokenReceived -= value;
            }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
