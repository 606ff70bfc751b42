using System.Linq;
using BRIREVAN.Extensions;
using BRIREVAN.Events;

namespace BRIREVAN.Analytics.Jugo
{
	/// <summary>
	/// Analytics for game events.
	/// </summary>
	public class GameEventsAnalytics : BRIREVAN.Analytics.GameEventsAnalytics
	{
		/// <summary>
		/// Provides high level statistics summarizing the game state over the life of a user.
		/// </summary>
		/// <param name="category">Category.</param>
		protected override void SendGameStats(AnalyticsCategory category)
		{
			base.SendGameStats(category);

			// Jugo score comes from the last player in Campaign.Players. Last() throws on an empty
			// list, and the cast throws if that player is not a Jugo player.
			var player = (Players.Jugo.Player)Game.Campaign.Players.Last();
			Analytics.SendEventHit(category, "JugoScore", player.Score.ToString(), player.Score);
		}
	}
}
