// Stand-in for Unity's ILogger (engine not available here).
namespace UnityEngine
{
    public interface ILogger
    {
        void Log(LogType logType, object message);
    }
}
