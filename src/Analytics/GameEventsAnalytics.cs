using BRIREVAN.Extensions;
using BRIREVAN.Events;

namespace BRIREVAN.Analytics
{
	/// <summary>
	/// Analytics for game events.
	/// </summary>
	public class GameEventsAnalytics : AnalyticsHandler
	{
		/// <summary>
		/// Last encountered level id.
		/// </summary>
		protected string levelId = string.Empty;


		/// <summary>
		/// Subscribe event listeners.
		/// </summary>
		public override void SubscribeEvents()
		{
			this.Events.AddListener<GameStateEvent>(OnGameState);
		}


		/// <summary>
		/// Unsubscribe event listeners.
		/// </summary>
		public override void UnsubscribeEvents()
		{
			this.Events.RemoveListener<GameStateEvent>(OnGameState);
		}
		

		/// <summary>
		/// Raises the 'GameStateEvent' event.
		/// </summary>
		/// <param name="e">Event instance</param>
		protected virtual void OnGameState(GameStateEvent e)
		{
			// States other than these four send nothing.
			switch (e.State)
			{
				// game updates after board shuffling
				case GameState.Ready:
					// Ready can arrive many times for one level. SendLevelChange sends only when
					// the level id differs from the last one seen.
					SendLevelChange();
					break;

				// after user start a new campaign
				case GameState.NewLevel:
					SendGameStats(AnalyticsCategory.NewLevel);
					break;

				// when player will advance to a new level
				case GameState.LevelUp:
					SendGameStats(AnalyticsCategory.LevelUp);
					break;

				// after player selected on button "Game Over" from "yes" response on the "Are you sure you want to quit" dialog
				case GameState.GameOver:
					SendGameStats(AnalyticsCategory.GameOver);
					break;
			}
		}


		/// <summary>
		/// Provides high level statistics summarizing the game state over the life of a user.
		/// </summary>
		/// <param name="category">Category.</param>
		protected virtual void SendGameStats(AnalyticsCategory category)
		{
			// Each stat is a separate hit carrying its number as both label text and value. For
			// example, score 1500 sends label "1500" with value 1500.
			Analytics.SendEventHit(category, "PlayerScore", Game.Campaign.Player.Score.ToString(), Game.Campaign.Player.Score);
			Analytics.SendEventHit(category, "Level", Game.Campaign.Level.Number.ToString(), Game.Campaign.Level.Number);
			Analytics.SendEventHit(category, "Turn", Game.Campaign.Level.Turn.ToString(), Game.Campaign.Level.Turn);
		}


		/// <summary>
		/// Sends the screen the change using <see cref="Game.Campaign.Level"/> data.
		/// </summary>
		protected virtual void SendLevelChange()
		{
			// track changes only if needed
			if (levelId != Game.Campaign.Level.Id)
			{
				// Playback gets a "Playback: " prefix so recorded play is reported under different
				// screen names from live play.
				if (Analytics.ControlFlags.HasFlag(AnalyticsControlFlags.CommandPlayer))
				{
					Analytics.SendAppScreenHit($"Playback: {Game.Campaign.Level.Id} - {Game.Campaign.Level.Caption}");
				}
				else
				{
					Analytics.SendAppScreenHit($"{Game.Campaign.Level.Id}: {Game.Campaign.Level.Caption}");
				}
			}

			// cache level used as tracking
			levelId = Game.Campaign.Level.Id;
		}
	}
}
