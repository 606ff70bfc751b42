using BRIREVAN.Campaigns;
using BRIREVAN.Events;
using BRIREVAN.Levels;
using BRIREVAN.SocialPlatforms;
using UnityEngine;

namespace BRIREVAN.Leaderboards {
	/// \ingroup Platform
	/// <summary>
	/// Registers leaderboards for all Game Levels in a campaign
	/// </summary>
	public class LevelLeaderboardLoader : EventHandler {
		/// <summary>
		/// BRIREVAN.Campaigns.Campaign identifier to load leaderboards from for GameLevels
		/// </summary>
		public string campaignId = "C1";

		/// <summary>
		/// Shortcut to AchievementManager.Instance
		/// </summary>
		public BRIREVAN.Achievements.AchievementManager Achievements {
			get {
				return BRIREVAN.Achievements.AchievementManager.Instance;
			}
		}

		/// <summary>
		/// Mono.Monobehaviour.Awake()
		/// </summary>
		virtual protected void Awake() {
			CreateLeaderboards();
		}

		/// <summary>
		/// Begin managing EventHandler
		/// </summary>
		override public void SubscribeEvents() {
			Events.AddListener<BoardLevelUpEvent>(OnBoardLevelUp);
		}
		/// <summary>
		/// End managing EventHandler
		/// </summary>
		override public void UnsubscribeEvents() {
			Events.RemoveListener<BoardLevelUpEvent>(OnBoardLevelUp);
		}

		/// \brief
		/// Registers all leaderboards for each level in a campaign
		virtual protected void CreateLeaderboards() {
			CampaignMetadata metadata = CampaignFactory.CampaignMetadata(campaignId);
			if(metadata != null) {
				//Counters for the types of levels created dynamically
				int dailyLevels = 0;
				int workshopLevels = 0;
				int campaignLevels = 0;
				foreach(LevelMetadata level in metadata.Levels) {
					if(!string.IsNullOrEmpty(level.LeaderboardId)) {
						GameObject levelLeaderboardGameObject = new GameObject();
						LeaderboardHandler levelLeaderboard = levelLeaderboardGameObject.AddComponent<LeaderboardHandler>();
						levelLeaderboard.description = new LeaderboardSerializer();
						levelLeaderboard.description.id = level.LeaderboardId;
						levelLeaderboard.description.title = level.Caption;
						// Other level kinds get no caption.
						switch(level.Kind) {
							case LevelKind.Daily: {
									dailyLevels++;
									levelLeaderboard.description.caption = string.Format("D{0} - {1}", dailyLevels, level.Caption);
								}
								break;
							case LevelKind.Workshop: {
									workshopLevels++;
									levelLeaderboard.description.caption = string.Format("W{0} - {1}", workshopLevels, level.Caption);
								}
								break;
							case LevelKind.Campaign: {
									campaignLevels++;
									levelLeaderboard.description.caption = string.Format("C{0} - {1}", campaignLevels, level.Caption);
								}
								break;
						}
						//Add design score to leaderboard caption if known
						if(level.DesignScore > 0) {
							// A design score of 2500 shows as "2.5k" after the bullseye glyph, in
							// the dropdown's TextMesh Pro markup.
							levelLeaderboard.description.caption = string.Format("{0} <alpha=#BF><size=90%>{1}{2}k</size>", levelLeaderboard.description.caption, Glyphs.BullsEye, (level.DesignScore / 1000f).ToString());
						}
						levelLeaderboardGameObject.name = string.Format("LeaderboardHandler{0}", level.Id);
						// Handlers are parented under the loader so their lifetime follows it.
						levelLeaderboardGameObject.transform.parent = transform;

						//Create another for the perfect group (duplicate of the above)
						GameObject perfectGameObject = new GameObject();
						LeaderboardHandler perfect = perfectGameObject.AddComponent<LeaderboardHandler>();
						perfect.group = LeaderboardGroup.Perfect;
						perfect.description = new LeaderboardSerializer();
						// The id has to match LeaderboardIdPerfect in the view controller, which
						// builds it the same way.
						perfect.description.id = string.Format("{0}_{1}", levelLeaderboard.description.id, LeaderboardGroup.Perfect.ToString());
						perfect.description.title = levelLeaderboard.description.title;
						perfect.description.caption = levelLeaderboard.description.caption;
						perfectGameObject.name = string.Format("{0}_{1}", levelLeaderboardGameObject.name, LeaderboardGroup.Perfect.ToString());
						perfectGameObject.transform.parent = transform;
					}
				}
			}
			else {
				Log.Error(string.Format("LevelLeaderboardLoader.CreateLeaderboards() failed to load metadata"));
			}
		}

		/// \brief
		/// By default loader reports scores for level plays silently.
		/// \param e
		/// \parblock
		/// An instance of BoardLevelUpEvent.
		/// 
		/// See also BRIREVAN::Events::BoardLevelUpEvent
		/// \endparblock
		virtual protected void OnBoardLevelUp(BoardLevelUpEvent e) {
			//Report score silently, levels without leaderboard ids (i.e. training games) are skipped
			string id = e.Campaign.Level.LeaderboardId;
			if(!string.IsNullOrEmpty(id)) {
				// Only the plain id is reported here; nothing here reports to the "_Perfect"
				// leaderboard.
				Achievements.ReportScore(e.Campaign.Player.Score, id);
			}
		}
	}
}
