// Stand-in for Unity's Application (engine not available here): a Linux player, online, quitting through Host.
namespace UnityEngine
{
    public sealed class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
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
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get { return Host.PersistentDataPath; }
        }

        public static void OpenURL(string url)
        {
            System.Console.Out.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
