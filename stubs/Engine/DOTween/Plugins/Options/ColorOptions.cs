// Stand-in for DOTween's ColorOptions (the plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
    public struct ColorOptions
    {
    }
}
