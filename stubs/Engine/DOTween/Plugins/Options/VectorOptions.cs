// Stand-in for DOTween's VectorOptions (the plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }
}
