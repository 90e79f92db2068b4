/*
 * Progress states numbered NONE 0 to RUNNOTTURN 10, in the order declared.
 */
namespace Com.Selreria.Game.Common
{
    // 게임 진행 상태
    public enum GAME_STATE
    {
        NONE,
        IDLE,
        WAIT,
        JOIN,
        CATEGORY,
        ANIMATIONSTART,
        PLAY,
        RESULT,
        END,
        RUNMYTURN,
        RUNNOTTURN
    }
}
