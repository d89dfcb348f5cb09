// Stand-in for Unity's UnityEngine.Debug, ILogger and LogType (console logging): not the real engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The kinds of log message, most severe first.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>
    /// The logger behind Debug.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// The least severe kind still shown: Warning hides plain logs.
        /// </summary>
        LogType filterLogType { get; set; }
    }

    /// <summary>
    /// Writes log messages to the console.
    /// </summary>
    public static class Debug
    {
        private static readonly ConsoleLogger Logger = new ConsoleLogger();

        public static ILogger unityLogger => Logger;

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        /// <summary>
        /// Draws nothing: there is no scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        /// <summary>
        /// Shows every kind of message again (for the host's reset).
        /// </summary>
        internal static void Reset()
        {
            Logger.filterLogType = LogType.Log;
        }

        private static void Write(LogType type, object message)
        {
            if (!Logger.Allows(type))
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Out.WriteLine(prefix + text);
        }

        private sealed class ConsoleLogger : ILogger
        {
            public LogType filterLogType { get; set; } = LogType.Log;

            public bool Allows(LogType type)
            {
                if (type == LogType.Exception)
                {
                    return true;
                }
                return filterLogType != LogType.Exception && type <= filterLogType;
            }
        }
    }
}
