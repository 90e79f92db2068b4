// Stand-in for Unity's Physics2D (engine not available here).
namespace UnityEngine
{
    public sealed class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
    }
}
