/*
 * Holds two leaderboard command events and a handler that reports the campaign player's score to
 * this leaderboard when the board signals game over. LeaderboardPlaybackScoreRecordingEvent
 * carries a leaderboard kind and a score. LoadLeaderboardScoresEvent describes a request for a
 * board's entries and reads its title and entry count from the attached serialized leaderboard
 * once one is set.
 */
namespace BRIREVAN.Leaderboards
{
    using BRIREVAN.Events;
    using UnityEngine;

    public class LeaderboardPlaybackScoreRecordingEvent : Commands.CommandEvent
    {
        public LeaderboardKind LeaderboardKind { get; set; }
        public ILeaderboardScore LeaderboardScore;

        public override string ToString()
        {
            return string.Format("{0}, LeaderboardKind {1}, LeaderboardScore {2}, ", base.ToString(), LeaderboardKind, LeaderboardScore);
        }
    }

    public class LoadLeaderboardScoresEvent : Commands.CommandEvent
    {
        /// <summary>
        /// Id is assigned here but declared in a base class. Each request starts with ranks 1 to
        /// 20; callers can change the range afterwards.
        /// </summary>
        public LoadLeaderboardScoresEvent(string id, LeaderboardKind kind)
        {
            Id = id;
            Kind = kind;

            StartRange = 1;
            EndRange = 20;
        }

        public LeaderboardKind Kind { get; set; }
        /// <summary>
        /// Empty string until a Leaderboard is attached.
        /// </summary>
        public string Title { get { return (Leaderboard != null) ? Leaderboard.title : string.Empty; } }
        public SocialPlatforms.LeaderboardSerializer Leaderboard { get; set; }

        public int StartRange { get; set; }
        public int EndRange { get; set; }
        public int TotalEntries { get; set; }

        /// <summary>
        /// Number of loaded score entries, or 0 while no Leaderboard is attached; this is separate
        /// from TotalEntries.
        /// </summary>
        public int Count { get { return (Leaderboard != null) ? Leaderboard.scores.Count : 0; } }

        public override string ToString()
        {
            return string.Format("{0}, Id {1}, Kind {2}, Title {3}, StartRange {4}, EndRange {5}, TotalEntries {6}, Count {7}", base.ToString(), Id, Kind, Title, StartRange, EndRange, TotalEntries, Count);
        }
    }

    public class GameLeaderboard : LeaderboardHandler
    {
        //
        // Methods
        //

        public override void SubscribeEvents()
        {
            Events.AddListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardGameOverEvent>(OnBoardGameOver);
        }

        /// <summary>
        /// Reports the campaign player's total score to the board whose id comes from the inherited
        /// description field.
        /// </summary>
        protected virtual void OnBoardGameOver( BoardGameOverEvent e )
        {
            // When the total 'game' is over, file the game's score into the game's leaderboard
            Achievements.ReportScore(Game.Campaign.Player.Score, description.id);
        }
    }
}
