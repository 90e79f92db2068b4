/*
 * Rematch message kinds with the values REQ 0, ASK 1, OK 2 and CANCEL 3.
 */
namespace Com.Selreria.Game.Common
{
    // 재대결 요청/응답
    public enum RETRY_TYPE
    {
        REQ,
        ASK,
        OK,
        CANCEL
    }
}
