// Stand-in for DOTween's LoopType (the plug-in is not available here).
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
