using System;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Tells the command player how to treat a recorded command.
    /// </summary>
    [Flags]
    public enum CommandPlayerFlags
    {
        /// <summary>
        /// Never replayed.
        /// </summary>
        Skip = 1,
        /// <summary>
        /// Not replayed while playing.
        /// </summary>
        NoPlay = 2,
        /// <summary>
        /// Not replayed while stepping.
        /// </summary>
        NoStep = 4,
        /// <summary>
        /// Replayed right after the command before it, without waiting for a step.
        /// </summary>
        AutoPlay = 8
    }
}
