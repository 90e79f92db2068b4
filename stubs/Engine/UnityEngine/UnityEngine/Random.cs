// Stand-in for Unity's Random (engine not available here).
namespace UnityEngine
{
    public sealed class Random
    {
        static readonly System.Random rng = new System.Random();

        // max is exclusive for ints, inclusive for floats, as in Unity.
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static float value { get { return (float)rng.NextDouble(); } }
    }
}
