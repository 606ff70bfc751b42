using FullSerializer;

using BRIREVAN.Campaigns;
using BRIREVAN.Cloud;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Players.Jugo;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Jugo {
    public class CampaignProgress : BRIREVAN.Campaigns.CampaignProgress {

        #region Constructors

        public CampaignProgress() : base() {
        }

        #endregion

        /// <summary>
        /// Encodes the instance of CampaignProgress for local Settings and cloud data.
        /// </summary>
        public override void Save() {

            // Saves locally first, then queues a copy for the cloud; a failed send does not undo
            // the local save.
            string json = JsonSerializer.Serialize(this, true);
            Settings.SetString(SettingsKey.Progress, json);
            Settings.Save();

            CampaignProgressSyncEvent syncEvent = new CampaignProgressSyncEvent(this);
            CloudManager.Instance.QueueMessage(syncEvent);
        }

        /// <summary>
        /// Record new level up progress and add 'perfect level' flag if player did not grab or sacrifice.
        /// </summary>
        public override void OnGameLevelUp(GameStateEvent e) {

            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }

            string campaignId = e.Game.Campaign.Id;
            string levelId = e.Game.Campaign.Level.Id;
            // DesignScore is the target a level win has to meet.
            int designScore = e.Game.Campaign.Level.DesignScore;

            // The casts require the Jugo Player type; any other type will throw.
            Player player = (Player)e.Game.Campaign.Player;

            // The last player in the list is taken to be the computer.
            Player computer = (Player)System.Linq.Enumerable.Last(e.Game.Campaign.Players);

            // DesignScore needs both the target and a strict win; a tie never counts.
            if (player.Score >= designScore && player.Score > computer.Score) {
                AddFlag(campaignId, levelId, CampaignProgressFlags.DesignScore);

                // PerfectLevel is checked only inside the DesignScore branch, so it always implies
                // DesignScore.
                if (!player.PlayerStats.HasFlag(PlayerStats.Grab) && !player.PlayerStats.HasFlag(PlayerStats.Sacrifice)) {
                    AddFlag(campaignId, levelId, CampaignProgressFlags.PerfectLevel);
                }
            }

            // Set game win, lose and draw state imperative for storyline

            if (player.Score > computer.Score && player.Score > computer.Score) {
                // Combined with 'LevelStarted', this provides a wins vs. attempts statistic
                CampaignProgressFlags flag = CampaignProgressFlags.LevelComplete;
                // Unlike the base class, this records LevelComplete for any player, not only "P1".
                AddFlag(campaignId, levelId, flag);
            }

            Save();
        }

    }
}
