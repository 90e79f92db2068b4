// Stand-in for DOTween's NoOptions (the plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions
    {
    }
}
