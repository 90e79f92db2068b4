/*
 * Socket states valued Running 0 to ErrorDesc 4; an unset field reads Running.
 */
namespace Com.Selreria.Game.Common
{
    // 웹소켓 상태
    public enum State
    {
        Running,
        Connected,
        Closed,
        Error,
        ErrorDesc
    }
}
