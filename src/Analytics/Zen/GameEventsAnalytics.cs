using BRIREVAN.Extensions;
using BRIREVAN.Events;

namespace BRIREVAN.Analytics.Zen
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
			Analytics.SendEventHit(category, "Matches", Game.Campaign.Player.Matches.ToString(), Game.Campaign.Player.Matches);
			// The seed goes through the overload without a value, so it is sent as the label with
			// value -1.
			Analytics.SendEventHit(category, "Seed", Game.Campaign.Level.Seed);
		}
	}
}
