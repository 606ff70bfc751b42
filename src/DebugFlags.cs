using System;

namespace BRIREVAN
{
    /// <summary>
    /// Debug features switched on.
    /// </summary>
    [Flags]
    public enum DebugFlags
    {
        None = 0,
        /// <summary>
        /// The log is also written to a file.
        /// </summary>
        LogToFile = 1 << 0,
        /// <summary>
        /// The stats lines are shown.
        /// </summary>
        Stats = 1 << 1
    }
}
