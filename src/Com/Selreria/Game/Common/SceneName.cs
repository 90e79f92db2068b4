/*
 * Login is 0 and so the default value, and Lobby is 1.
 */
namespace Com.Selreria.Game.Common
{
    // 씬 이름
    public enum SceneName
    {
        Login,
        Lobby
    }
}
