using System;

namespace BRIREVAN.Console
{
    /// <summary>
    /// Defines states of the in-game console.
    /// </summary>
    public enum ConsoleState
    {
        /// <summary>
        /// Inactive is zero, so a default-initialized console state reads as Inactive.
        /// </summary>
        Inactive = 000,
        Hidden = 100,
        Active = 200,
        Minimized = 300
    }
}
