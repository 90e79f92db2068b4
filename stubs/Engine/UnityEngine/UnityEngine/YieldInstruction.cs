// Stand-in for Unity's YieldInstruction (engine not available here).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
