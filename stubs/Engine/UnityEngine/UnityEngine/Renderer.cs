// Stand-in for Unity's Renderer (engine not available here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }
}
