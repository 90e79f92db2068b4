/*
 * A field left at zero reads NONE; WIN, LOSE and DRAW are 1 to 3.
 */
namespace Com.Selreria.Game.Common
{
    // 승패 결과
    public enum GAME_RESULT
    {
        NONE,
        WIN,
        LOSE,
        DRAW
    }
}
