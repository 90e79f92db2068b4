/*
 * Tutorial kinds numbered SINGLE 0 to RUNAWAY 10; RunAwayLobbyPopup passes RUNAWAY to
 * ShowTutorial.
 */
namespace Com.Selreria.Game.Common
{
    // 튜토리얼 종류
    public enum TUTORIAL
    {
        SINGLE,
        VS,
        MULTIBINGO,
        RANKING,
        PROFILE,
        CHARACTER,
        MESSAGE,
        FRIEND,
        QUEST,
        ACHIEVEMENT,
        RUNAWAY
    }
}
