namespace BRIREVAN.Leaderboards
{
    /// <summary>
    /// Defines states of a leaderboard.
    /// </summary>
    public enum LeaderboardState
    {
        /// <summary>
        /// New is zero, so a default-initialized leaderboard state reads as New.
        /// </summary>
        New = 0,
        Loading = 1,
        Ready = 2
    }
}
