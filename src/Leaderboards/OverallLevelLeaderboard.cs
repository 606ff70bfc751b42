using BRIREVAN.Achievements;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// Handler for OverallLevelLeaderboard results from Leaderboard loaders
	/// </summary>
	/// <see cref="BRIREVAN.Leaderboards.LevelLeaderboardLoader"/>
	public class OverallLevelLeaderboard : LeaderboardHandler {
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
		/// Perfoms report to leaderboards for any BoardLevelUpEvent, silently
		/// </summary>
		virtual protected void OnBoardLevelUp(BoardLevelUpEvent e) {
			// Reports on every level up, with no campaign or level filter.
			Achievements.ReportScore(e.Campaign.Player.Score, description.id);
		}
	}
}
