using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using FullSerializer;

using BRIREVAN.Cloud;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Localization;
using BRIREVAN.Players;
using BRIREVAN.Tips;
using BRIREVAN.UI;

namespace BRIREVAN.Campaigns {
    /// <summary>
    /// Campaign flags contribute to a total player experience score, which will be comprised of
    /// all flags collected throughout the game.
    /// </summary>
    /// <remarks>
    /// CampaignProgress inherits from base when encoding. If you override members, you must manage decoding from json yourself.
    /// </remarks>
    [fsObject(MemberSerialization = fsMemberSerialization.OptOut)]
    public class CampaignProgress : System.IDisposable, IResetable, IEventHandler {
        /// <summary>
        /// This object keeps track of which campaign levels have been achieved, or "won".
        /// </summary>
        /// <remarks>
        /// Key string is constructed with campaign id and a level id, then passed to the base.AddFlag() method. Use subclassing to take some control over what gets saved. This is a main application object, will be loaded at start and updated on events after game state changes.
        /// </remarks>
        /// <example>
        /// // see Jugo.CampaignProgress
        /// </example>

        #region Properties 1/3

        private static CampaignProgress instance;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor registers itself as the static instance, so each new load replaces the
        /// previous one; it subscribes to game-state and sync events and asks the cloud for its
        /// stored copy.
        /// </summary>
        public CampaignProgress() {
            Debug.Log(string.Format("CampaignProgress()"));
            instance = this;

            // Keys are sorted with AlphaNumericComparer rather than ordinal order, so the
            // serialized dictionary has a stable, natural ordering.
            Progress = new SortedDictionary<string, CampaignProgressFlags>(new AlphaNumericComparer());
            
            SubscribeEvents();

            // Request state from cloud and update local values on OnCloudGetResponse()
            CloudManager.Instance.RequestKey(CloudKey.CampaignProgress);
        }

        #endregion

        #region Properties 2/3

        /// <summary>
        /// Only Progress is marked for serialization; Current holds flags for the running game and
        /// is cleared on Ready.
        /// </summary>
        [fsProperty]
        public SortedDictionary<string, CampaignProgressFlags> Progress { get; set; }
        public CampaignProgressFlags Current { get; set; }

        #endregion

        #region Properties 3/3 (used to dispose CampaignProgress)

        public static CampaignProgress Instance {
            get {
                return instance;
            }
            set {
                instance = value;
            }
        }

        #endregion

        /// <summary>
        /// The finalizer calls Dispose, so a collected instance that was not disposed also
        /// unsubscribes its listeners, and clears the static instance if it is still this one.
        /// </summary>
        ~CampaignProgress() {
            Dispose();
        }

        #region Methods 1/8

        /// <summary>
        /// Implementer creates a string that will flag a unique campaign level id for saving.
        /// </summary>
        /// <param name="campaignId">Campaign identifier.</param>
        /// <param name="levelId">Level identifier.</param>
        public virtual string Key(string campaignId, string levelId) {
            // The base key ignores campaignId, so the same level id in two campaigns shares one
            // entry unless a subclass overrides Key.
            return levelId;
        }

        /// <summary>
        /// Serializes the campaign progress to local settings and cloud data.
        /// </summary>
        public virtual void Save() {
            // The base class only logs an error here; persistence happens only in a subclass that
            // overrides Save.
            Log.Error(string.Format("CampaignProgress.Save() NOT IMPLEMENTED IN BASE, DEPRECATED"));
        }

        /// <summary>
        /// Updates with the highest value between local flags and cloud flags
        /// </summary>
        /// <param name="e">CampaignProgressSyncEvent</param>
        protected virtual void OnSync(CampaignProgressSyncEvent e) {
            // The merge only ever adds flags, so a flag set locally or in the cloud is never
            // cleared by a sync, and running it twice gives the same result.
            foreach (var campaignId in e.Progress.Keys) {
                // Keys present only in the cloud copy are taken whole; keys present only locally
                // are kept unchanged.
                if (!Progress.ContainsKey(campaignId)) {
                    Progress[campaignId] = e.Progress[campaignId];
                } else {
                    // Each defined enum value is ORed in separately, so cloud bits that match no
                    // defined flag are dropped for existing keys but kept for new keys.
                    foreach (CampaignProgressFlags flag in System.Enum.GetValues(typeof(CampaignProgressFlags))) {
                        if (e.Progress[campaignId].HasFlag(flag)) {
                            Progress[campaignId] |= flag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records new level progress when starting a campaign.
        /// </summary>
        public virtual void OnGameNewLevel(GameStateEvent e) {
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }

            string campaignId = e.Game.Campaign.Id;
            string levelId = e.Game.Campaign.Level.Id;
            CampaignProgressFlags flag = CampaignProgressFlags.LevelStarted;
            IPlayer player = e.Game.Campaign.Player;

            // Only the player with id "P1" records progress, but Save still runs for every player.
            if (player.Id == "P1") {
                AddFlag(campaignId, levelId, flag);
            }

            Save();
        }

        /// <summary>
        /// Records level progress when levelling up.
        /// </summary>
        public virtual void OnGameLevelUp(GameStateEvent e) {
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }

            string campaignId = e.Game.Campaign.Id;
            string levelId = e.Game.Campaign.Level.Id;
            CampaignProgressFlags flag = CampaignProgressFlags.LevelComplete;
            IPlayer player = e.Game.Campaign.Player;

            if (player.Id == "P1") {
                AddFlag(campaignId, levelId, flag);
            }

            Save();
        }

        /// <summary>
        /// Replaces the flag at key Campaign.Level.Id due to use of the | operator.
        /// </summary>
        /// <param name="campaignId">Campaign ID.</param>
        /// <param name="levelId">Level Id.</param>
        /// <param name="flag">Campaign Progress Flag.</param>
        public virtual void AddFlag(string campaignId, string levelId, CampaignProgressFlags flag) {
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }

            string key = Key(campaignId, levelId);

            // OR keeps the earlier flags, so starting a level that is already complete does not
            // erase LevelComplete.
            if (Progress.ContainsKey(key)) {
                Progress[key] |= flag;
            } else {
                Progress[key] = flag;
            }

            // Current gathers every flag added since the last Ready state, across all keys.
            Current |= flag;
        }

        /// <summary>
        /// Checks if progress has been recorded for the level flag given.
        /// </summary>
        /// <param name="flag">Flag.</param>
        public virtual bool HasFlag(string campaignId, string levelId, CampaignProgressFlags flag) {
            bool res = false;
            string key = Key(campaignId, levelId);

            // An unknown key returns false rather than throwing.
            if (Progress.ContainsKey(key)) {
                res = Progress[key].HasFlag(flag);
            }

            return res;
        }

        /// <summary>
        /// Returns the highest level reached in the campaign.
        /// </summary>
        /// <remarks>
        /// Returns a 1-based level for use in certain views, like localization
        /// where campaign level is prepended to a view label.
        /// </remarks>
        /// <returns>The level.</returns>
        /// <param name="campaignId">Campaign Id.</param>
        public virtual int HighestLevel(string campaignId) {
            // Zero means no campaign level has an entry; any recorded flag, even LevelStarted,
            // counts as reached.
            int res = 0;

            // Campaign Levels only
            List<LevelMetadata> levels = CampaignFactory.CampaignMetadata(campaignId).LevelsByKind(LevelKind.Campaign);

            // The result is the 1-based position of the last level with an entry, not a count, so
            // gaps do not lower it. Example: entries for levels 1 and 3 of five give 3.
            for (int i = 0; i < levels.Count; i++) {
                string key = Key(campaignId, levels[i].Id);

                if (Progress.ContainsKey(key)) {
                    res = i + 1;
                }
            }

            return res;
        }

        /// <summary>
        /// IResetable
        /// </summary>
        public virtual void Reset() {
            // Reset clears memory only; nothing is saved until the next Save.
            Progress.Clear();
            Current = CampaignProgressFlags.None;
        }

        /// <summary>
        /// IEventHandler Members
        /// </summary>
        public virtual void SubscribeEvents() {
            EventManager.Instance.AddListener<GameStateEvent>(OnGameState);
            EventManager.Instance.AddListener<CampaignProgressSyncEvent>(OnSync);
        }

        public virtual void UnsubscribeEvents() {
            EventManager.Instance.RemoveListener<GameStateEvent>(OnGameState);
            EventManager.Instance.RemoveListener<CampaignProgressSyncEvent>(OnSync);
        }

        /// <summary>
        /// OnGameState delegate
        /// </summary>
        /// <param name="e">GameStateEvent</param>
        protected virtual void OnGameState(GameStateEvent e) {

            // Outside Normal mode no state change is recorded, and Current is not cleared either.
            if (!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }

            switch (e.State) {
                case GameState.Ready:
                    // For debugging, if this has not been reset, the flags get ORd
                    Current = CampaignProgressFlags.None;
                    break;

                case GameState.NewLevel:
                    OnGameNewLevel(e);
                    break;

                case GameState.LevelUp:
                    OnGameLevelUp(e);
                    break;
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        ///  Unsubscribes events and clears the instance, manually or by garbage collector.
        /// </summary>
        public void Dispose() {
            // Dispose clears the static instance only while it is this object.
            UnsubscribeEvents();
            if (instance == this) {
                instance = null;
            }
            System.GC.SuppressFinalize(this);
        }

        #endregion

        public override string ToString() {
            // Example output: "...CampaignProgress, L1:LevelStarted, L2:LevelStarted,
            // LevelComplete".
            string[] progressKeyValuePairs =
                Progress.Select(x => string.Format("{0}:{1}", x.Key, x.Value)).ToArray();
            string progressToStrings = string.Join(",", progressKeyValuePairs);
            return string.Format("{0}, {1}", base.ToString(), progressToStrings);
        }
    }
}
