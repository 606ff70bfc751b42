/*
 * At level end in Jugo, reports the local player's score to the level's own leaderboard when the
 * local player strictly beat Jugo. It also files to a "Perfect" board when the win used no grabs
 * or sacrifices and reached the level's design score. Levels without a leaderboard id report
 * nothing.
 */
namespace BRIREVAN.Leaderboards.Jugo
{
    using BRIREVAN.Events;
    using BRIREVAN.Extensions;
    using BRIREVAN.Players.Jugo;
    using System.Linq;
    using UnityEngine;

    public class LevelLeaderboardLoader : Leaderboards.LevelLeaderboardLoader
    {
        //
        // Methods
        //

        protected override void OnBoardLevelUp( BoardLevelUpEvent e )
        {
            string leaderboardId = e.Campaign.Level.LeaderboardId;

            if (!string.IsNullOrEmpty(leaderboardId))
            {
                // Both casts require the first and last campaign players to be Jugo Player
                // instances; a cast throws otherwise.
                Player local = ((Player)e.Campaign.Players.First());
                Player jugo = ((Player)e.Campaign.Players.Last());

                bool localWin = local.Score > jugo.Score;
                if (localWin)
                {
                    // If local has won the game
                    Achievements.ReportScore(local.Score, leaderboardId);

                    // A perfect game needs neither the Grab nor the Sacrifice flag set in the
                    // player's stats, and a score at or above DesignScore.
                    if (!local.PlayerStats.HasFlag(PlayerStats.Grab) &&
                        !local.PlayerStats.HasFlag(PlayerStats.Sacrifice) &&
                        local.Score >= e.Campaign.Level.DesignScore)
                    {
                        Debug.Log(string.Format("LevelLeaderboardLoader.OnBoardLevelUp(e: {0}) leaderboardId={1} reporting perfect game", e, leaderboardId));

                        // Appends the enum name to the level's id; an id "L3" gives "L3_Perfect".
                        string leaderboardIdPerfect = string.Format("{0}_{1}", leaderboardId, LeaderboardGroup.Perfect.ToString());

                        // Files the score of e.Campaign.Player here, while the level board above
                        // receives the local player's score.
                        Achievements.ReportScore(e.Campaign.Player.Score, leaderboardIdPerfect);
                    }
                }
            }
        }
    }
}
