// Stand-in for UnityEngine.Debug: writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        /// <summary>
        /// Here and in LogError the context is ignored; Unity uses it to ping that object in the
        /// Editor.
        /// </summary>
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) =>
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);

        static void Write(LogType type, object message) =>
            Application.RaiseLog(message?.ToString() ?? "Null", type == LogType.Log ? "" : new System.Diagnostics.StackTrace(2).ToString(), type);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
