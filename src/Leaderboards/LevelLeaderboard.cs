using BRIREVAN.Achievements;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// Handler for LeaderboardHandler results from Leaderboard loaders
	/// </summary>
	/// <see cref="BRIREVAN.Leaderboards.LevelLeaderboardLoader"/>
	public class LevelLeaderboard : LeaderboardHandler {
		/// <summary>
		/// level number is used as a filter to record the level up score from the board with matching campaign and campaign level so loader can
		/// create leaderboards for campaigns where pattern repeats for level kinds
		/// </summary>
		public int levelNumber = 1;

		/// <summary>
		/// campaign id is used as a filter to record the level up score from the board with matching campaign id
		/// </summary>
		public string campaignId = "C1";

		/// <summary>
		/// Subscribe so OnBoardLevelUp(BoardLevelUpEvent e) will respond to BoardLevelUpEvent
		/// </summary>
		override public void SubscribeEvents() {
			Events.AddListener<BoardLevelUpEvent>(OnBoardLevelUp);
		}
		/// <summary>
		/// Unsubscribe from EventHandler
		/// </summary>
		override public void UnsubscribeEvents() {
			Events.RemoveListener<BoardLevelUpEvent>(OnBoardLevelUp);
		}

		/// <summary>
		/// Perfoms report to level specific leaderboards if the BoardLevelUpEvent contains a matching campaign id and level number
		/// </summary>
		virtual protected void OnBoardLevelUp(BoardLevelUpEvent e) {
			// Reports only when both the campaign id and the level number match, so each instance
			// covers a single level.
			if(e.Campaign.Id == campaignId && levelNumber == e.Level.Number) {
				Achievements.ReportScore(e.Campaign.Player.Score, description.id);
			}
		}
	}
}
