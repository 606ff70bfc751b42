using System;

namespace BRIREVAN.Leaderboards
{
    /// <summary>
    /// Flags that indicate options about score values.
    /// </summary>
    [Flags]
    public enum LeaderboardScoreFlags
    {
        /// <summary>
        /// Only None exists; each new flag must be a distinct power of two.
        /// </summary>
        None = 0,
    }
}
