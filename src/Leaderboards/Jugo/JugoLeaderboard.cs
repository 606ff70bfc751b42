/*
 * Reports Jugo's score to this campaign's leaderboard at level end, but only when the local player
 * did not win. The first campaign player is treated as local and the last as Jugo. A tie counts as
 * not winning, so Jugo's score is reported. Level-up events for other campaigns are ignored.
 */
namespace BRIREVAN.Leaderboards.Jugo
{
    using BRIREVAN.Events;
    using BRIREVAN.Leaderboards;
    using System.Linq;

    public class JugoLeaderboard : LevelLeaderboard
    {
        //
        // Methods
        //

        protected override void OnBoardLevelUp( BoardLevelUpEvent e )
        {
            // campaignId is inherited and limits reporting to the matching campaign.
            if (e.Campaign.Id == campaignId)
            {
                BRIREVAN.Players.IPlayer localPlayer = e.Campaign.Players.First();
                BRIREVAN.Players.IPlayer jugoPlayer = e.Campaign.Players.Last();

                bool localWin = localPlayer.Score > jugoPlayer.Score;
                if(!localWin)
                {
                    Achievements.ReportScore(jugoPlayer.Score, description.id);
                }
            }
        }
    }
}
