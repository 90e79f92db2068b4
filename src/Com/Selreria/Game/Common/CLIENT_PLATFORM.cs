/*
 * Has the same members and the same values as BUYTYPE: ANDROID 0, IOS 1, FACEBOOK 2.
 */
namespace Com.Selreria.Game.Common
{
    // 클라이언트 플랫폼
    public enum CLIENT_PLATFORM
    {
        ANDROID,
        IOS,
        FACEBOOK
    }
}
