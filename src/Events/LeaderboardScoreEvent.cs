using BRIREVAN.Leaderboards;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a score is reported to a leaderboard.
    /// </summary>
    public class LeaderboardScoreEvent : Event
    {
        public LeaderboardHandler LeaderboardHandler { get; set; }

        public long Score { get; set; }
    }
}
