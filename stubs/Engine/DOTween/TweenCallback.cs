// Stand-in for DOTween's TweenCallback (the plug-in is not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
