// Stand-in for DOTween's RotateMode (the plug-in is not available here).
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
