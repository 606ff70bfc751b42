using System;

namespace BRIREVAN
{
    /// <summary>
    /// Which messages Log lets through. Context also hands the calling object on to the console.
    /// </summary>
    [Flags]
    public enum LogLevels
    {
        Verbose = 1,
        Debug = 2,
        Context = 4,
        Error = 8,
        Warning = 16
    }
}
