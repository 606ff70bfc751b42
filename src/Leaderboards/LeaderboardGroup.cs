namespace BRIREVAN.Leaderboards
{
    /// <summary>
    /// Logical score groups.
    /// </summary>
    public enum LeaderboardGroup
    {
        /// <summary>
        /// Combined is zero, so an unset group defaults to Combined.
        /// </summary>
        Combined = 0,
        Perfect = 100
    }
}
