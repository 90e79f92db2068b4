// Stand-in for Unity's Time (engine not available here); Host.Step advances it by real elapsed time.
namespace UnityEngine
{
    public class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedTime;
        internal static bool inFixedUpdate;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        public static float time
        {
            get { return inFixedUpdate ? s_FixedTime : s_Time; }
        }

        public static float deltaTime
        {
            get { return inFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float fixedTime
        {
            get { return s_FixedTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            // This stub turns a negative scale into 0 and sets no upper bound, unlike Unity, which
            // logs an error for a timeScale outside 0 to 100.
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Host.clock.Elapsed.TotalSeconds; }
        }

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_TimeScale = 1f;
            frameCount = 0;
        }
    }
}
