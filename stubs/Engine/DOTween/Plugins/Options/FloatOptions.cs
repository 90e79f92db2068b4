// Stand-in for DOTween's FloatOptions (the plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}
