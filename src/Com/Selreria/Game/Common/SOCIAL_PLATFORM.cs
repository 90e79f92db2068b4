/*
 * The values are explicit, FACEBOOK 1 and GUEST 3, so zero matches neither member.
 */
namespace Com.Selreria.Game.Common
{
    // 로그인 종류
    public enum SOCIAL_PLATFORM
    {
        FACEBOOK = 1,
        GUEST = 3
    }
}
