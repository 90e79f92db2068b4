// Stand-in for DOTween's QuaternionOptions (the plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
    public struct QuaternionOptions
    {
    }
}
