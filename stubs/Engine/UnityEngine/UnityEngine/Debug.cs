// Stand-in for Unity's Debug (engine not available here): log lines go to standard output.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        static readonly ILogger s_Logger = new Logger();

        public static ILogger logger
        {
            get { return s_Logger; }
        }

        public static ILogger unityLogger
        {
            get { return s_Logger; }
        }

        internal static void Write(LogType type, object message)
        {
            Console.Out.WriteLine("[" + type + "] " + message);
        }

        /// <summary>
        /// Bypasses unityLogger, so its settings do not filter this output, unlike Unity.
        /// </summary>
        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }
    }
}
