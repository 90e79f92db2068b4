// Stand-in for Unity's Logger (engine not available here): writes through Debug.
namespace UnityEngine
{
    public class Logger : ILogger
    {
        public void Log(LogType logType, object message)
        {
            Debug.Write(logType, message);
        }
    }
}
