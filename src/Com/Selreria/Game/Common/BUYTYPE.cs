/*
 * Payment kinds with the values ANDROID 0, IOS 1 and FACEBOOK 2.
 */
namespace Com.Selreria.Game.Common
{
    // 결제 종류
    public enum BUYTYPE
    {
        ANDROID,
        IOS,
        FACEBOOK
    }
}
