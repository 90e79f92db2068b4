// Stand-in for Unity's ParticleSystemRenderer (engine not available here).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
