// Stand-in for Unity's Application (engine not available here): the Android player, or the platform the setting
// QUIZTAYO_PLATFORM names (e.g. WindowsPlayer, IPhonePlayer); online, quitting through Host.
namespace UnityEngine
{
    public sealed class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform chosen;
                return System.Enum.TryParse(System.Environment.GetEnvironmentVariable("QUIZTAYO_PLATFORM"), out chosen) ? chosen : RuntimePlatform.Android;
            }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static int targetFrameRate { get; set; }

        public static NetworkReachability internetReachability
        {
            // Always reports a LAN connection, unlike Unity, which reflects the device's actual
            // connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get { return Host.PersistentDataPath; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the link, while Unity opens it.
            System.Console.Out.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
