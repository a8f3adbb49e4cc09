// Stand-in for Unity's UnityEngine.Debug, ILogger and LogType (engine not rebuilt): writes to the console.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(object message);
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
        void LogFormat(LogType logType, string format, params object[] args);
    }

    // Unity's default logger, writing to the console.
    internal sealed class ConsoleLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        internal event Action<string, string, LogType> MessageLogged;

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            return logType == LogType.Exception || filterLogType == LogType.Exception || logType <= filterLogType;
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        void Write(LogType logType, string msg)
        {
            if (!IsLogTypeAllowed(logType)) return;
            string prefix = logType == LogType.Error || logType == LogType.Assert ? "ERROR: " : logType == LogType.Warning ? "WARNING: " : "";
            Console.Out.WriteLine(prefix + msg);
            Action<string, string, LogType> h = MessageLogged;
            // The stack trace handed on here is always empty, where Unity by default passes the
            // caller's stack trace to logMessageReceived.
            if (h != null) h(msg, "", logType);
        }

        public void Log(LogType logType, object message)
        {
            Write(logType, Text(message));
        }

        public void Log(object message)
        {
            Write(LogType.Log, Text(message));
        }

        public void Log(string tag, object message)
        {
            Write(LogType.Log, tag + ": " + Text(message));
        }

        public void LogWarning(string tag, object message)
        {
            Write(LogType.Warning, tag + ": " + Text(message));
        }

        public void LogError(string tag, object message)
        {
            Write(LogType.Error, tag + ": " + Text(message));
        }

        public void LogException(Exception exception)
        {
            Engine.ExceptionCount++;
            // A run must tell its exceptions even where the game has switched its log off (then on the error stream, and no more).
            bool enabled = logEnabled;
            (enabled ? Console.Out : Console.Error).WriteLine("EXCEPTION: " + exception);
            if (!enabled) return;
            Action<string, string, LogType> h = MessageLogged;
            if (h != null) h(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        public void LogFormat(LogType logType, string format, params object[] args)
        {
            // With no arguments the format is written as it stands, so braces are never parsed
            // here; Unity's LogFormat always runs string.Format, which turns "{{" into "{" and
            // throws on "{0}".
            Write(logType, args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }

    public static class Debug
    {
        internal static readonly ConsoleLogger s_Logger = new ConsoleLogger();

        // Raised for every message written (condition, stack trace, type), for Application.logMessageReceived.
        internal static event Action<string, string, LogType> MessageLogged
        {
            add { s_Logger.MessageLogged += value; }
            remove { s_Logger.MessageLogged -= value; }
        }

        public static ILogger unityLogger
        {
            get { return s_Logger; }
        }

        [Obsolete("Debug.logger is obsolete. Please use Debug.unityLogger instead")]
        public static ILogger logger
        {
            get { return s_Logger; }
        }

        public static bool isDebugBuild
        {
            get { return EngineSettings.IsDebugBuild; }
        }

        // Stand-in only: a test of the debug panel runs as a development build (EngineLoop.Reset sets it back).
        public static void SetDebugBuild(bool value)
        {
            EngineSettings.IsDebugBuild = value;
        }

        public static void Log(object message)
        {
            s_Logger.Log(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            // The context object is ignored by every overload here, while in Unity it names the
            // object the message points to.
            s_Logger.Log(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Log, format, args);
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Log, format, args);
        }

        public static void LogWarning(object message)
        {
            s_Logger.Log(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            s_Logger.Log(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Warning, format, args);
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Warning, format, args);
        }

        public static void LogError(object message)
        {
            s_Logger.Log(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            s_Logger.Log(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Error, format, args);
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Error, format, args);
        }

        public static void LogException(Exception exception)
        {
            s_Logger.LogException(exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            s_Logger.LogException(exception);
        }

        public static void LogAssertion(object message)
        {
            s_Logger.Log(LogType.Assert, message);
        }

        public static void LogAssertion(object message, Object context)
        {
            s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition)
        {
            if (!condition) s_Logger.Log(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition) s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, object message, Object context)
        {
            if (!condition) s_Logger.Log(LogType.Assert, message);
        }

        /// <summary>
        /// The DrawLine and DrawRay overloads draw nothing here, where Unity draws the lines in the
        /// Scene view, and in the Game view with gizmos on.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
        {
        }

    }
}
