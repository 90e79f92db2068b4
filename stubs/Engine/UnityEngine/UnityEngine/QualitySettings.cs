// Stand-in for Unity's QualitySettings (engine not available here).
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
