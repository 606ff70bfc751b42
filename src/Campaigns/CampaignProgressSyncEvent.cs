using System.Collections.Generic;

using FullSerializer;

using BRIREVAN.Cloud;
using BRIREVAN.Levels;
using BRIREVAN.Events;

namespace BRIREVAN.Campaigns {
    /// <summary>
    /// Cloud Store Event for Campaign Progress and total Score.
    /// </summary>
    /// <remarks>
    /// When sending to cloud, inherits the base CampaignProgress values to be serialized.
    /// </remarks>
    public class CampaignProgressSyncEvent : CloudEvent {
        /// <summary>
        /// Constructor sets the cloud key to CampaignProgress, so that responses can find OnCloudGetResponse().
        /// </summary>
        public CampaignProgressSyncEvent() {
            // The cloud key lets the cloud response find OnCloudGetResponse.
            CloudKey = CloudKey.CampaignProgress;
        }

        /// <summary>
        /// Construct an event ready for transmission to cloud.
        /// </summary>
        public CampaignProgressSyncEvent(CampaignProgress campaignProgress) {
            CloudKey = CloudKey.CampaignProgress;
            // The dictionary is shared, not copied, so changes made before the message is sent
            // will show in what is sent.
            Progress = campaignProgress.Progress;
        }

        // These properties come from CampaignProgress class, but we need the
        // fsPropertyAttribute here to walk the JsonObject when loading response from cloud
        // for updating the running CampaignProgress instance.
        [fsProperty]
        public SortedDictionary<string, CampaignProgressFlags> Progress { get; set; }
        /// <summary>
        /// Scores is never set by either constructor, so an outgoing event carries null Scores.
        /// </summary>
        [fsProperty]
        public SortedDictionary<string, int> Scores { get; set; }

        public override string ToString() {
            // Counts are shown only when both dictionaries exist, because a sync event may carry
            // Progress without Scores.
            if (Progress != null && Scores != null) {
                return string.Format("{0}, Progress.Count {1}, Scores.Count {2}", base.ToString(), Progress.Count, Scores.Count);
            }
            return base.ToString();
        }
    }
}
