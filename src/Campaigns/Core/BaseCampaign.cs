using LitJson;

using UnityEngine;

using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Core {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        /// <summary>
        /// Core has two campaigns, C1 and C2.
        /// </summary>
        public BaseCampaign() {
            CampaignCount = 2;
        }

        #endregion
    }
}
