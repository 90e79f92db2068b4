// Stand-in for DOTween's Ease (the plug-in is not available here); every ease runs linear.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InOutBack,
        OutBack,
        InOutBounce,
        OutElastic
    }
}
