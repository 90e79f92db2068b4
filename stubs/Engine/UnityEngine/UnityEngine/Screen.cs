// Stand-in for Unity's Screen (engine not available here).
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
