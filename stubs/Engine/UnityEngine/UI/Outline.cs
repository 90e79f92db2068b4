// Stand-in for Unity's UI Outline (engine not available here).
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
