using BRIREVAN.Achievements;
using BRIREVAN.Events;
using BRIREVAN.SocialPlatforms;
using UnityEngine;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// Component for objects that register a Leaderboard with AchievementManager
	/// </summary>
	/// <see cref="BRIREVAN.Leaderboards.OverallLevelLeaderboard"/>
	/// <see cref="BRIREVAN.Leaderboards.LevelLeaderboard"/>
	/// <see cref="BRIREVAN.Leaderboards.LevelLeaderboardLoader"/>
	public class LeaderboardHandler : EventHandler {
		/// <summary>
		/// Its id is the leaderboard id that scores are reported to and that the view controller
		/// lists.
		/// </summary>
		public LeaderboardSerializer description;
		/// <summary>
		/// None marks the plain leaderboard the view controller offers in its dropdown; Perfect
		/// marks the "_Perfect" copy that is reached through the check box.
		/// </summary>
		public LeaderboardGroup group;

		/// <summary>
		/// Shortcut to AchievementManager.Instance
		/// </summary>
		public AchievementManager Achievements {
			get {
				return AchievementManager.Instance;
			}
		}
		/// <summary>
		/// Leaderboard id in description
		/// </summary>
		public string Id {
			get {
				// Throws if description has not been assigned.
				return description.id;
			}
		}

		/// <summary>
		/// EventHandler must override
		/// By default does nothing, no events to subscribe, override in derived type to register with EventManager
		/// </summary>
		override public void SubscribeEvents() {
		}
		/// <summary>
		/// EventHandler must override
		/// By default does nothing, no events to subscribe, override in derived type to unregister with EventManager
		/// </summary>
		override public void UnsubscribeEvents() {
		}
	}
}
