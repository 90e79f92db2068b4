// Stand-in for DOTween's ABSSequentiable (the plug-in is not available here).
namespace DG.Tweening
{
    public abstract class ABSSequentiable
    {
    }
}
