namespace BRIREVAN
{
    /// <summary>
    /// Project log: writes through UnityEngine.Debug (so Application.logMessageReceived and the
    /// Logger see it) the messages whose level is in LogLevels.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Levels let through; the ApplicationManager sets them while it initializes.
        /// </summary>
        public static LogLevels LogLevels { get; set; } =
            LogLevels.Verbose | LogLevels.Error | LogLevels.Warning;

        public static void Error(string format, params object[] args)
        {
            if ((LogLevels & LogLevels.Error) != 0)
            {
                UnityEngine.Debug.LogError(Format(format, args));
            }
        }

        public static void Error(string message, UnityEngine.Object context)
        {
            if ((LogLevels & LogLevels.Error) != 0)
            {
                UnityEngine.Debug.LogError(message, Context(context));
            }
        }

        public static void Warning(string format, params object[] args)
        {
            if ((LogLevels & LogLevels.Warning) != 0)
            {
                UnityEngine.Debug.LogWarning(Format(format, args));
            }
        }

        public static void Warning(string message, UnityEngine.Object context)
        {
            if ((LogLevels & LogLevels.Warning) != 0)
            {
                UnityEngine.Debug.LogWarning(message, Context(context));
            }
        }

        public static void Debug(string format, params object[] args)
        {
            if ((LogLevels & LogLevels.Debug) != 0)
            {
                UnityEngine.Debug.Log(Format(format, args));
            }
        }

        /// <summary>
        /// A message without arguments is taken as it is, so braces in it are kept.
        /// </summary>
        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        private static UnityEngine.Object Context(UnityEngine.Object context)
        {
            return (LogLevels & LogLevels.Context) != 0 ? context : null;
        }
    }
}
