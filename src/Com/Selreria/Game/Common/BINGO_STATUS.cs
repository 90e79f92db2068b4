/*
 * Bingo states; NONE comes first, so an unset field reads NONE.
 */
namespace Com.Selreria.Game.Common
{
    // 빙고 상태
    public enum BINGO_STATUS
    {
        NONE,
        BINGO_POP,
        BREAK
    }
}
