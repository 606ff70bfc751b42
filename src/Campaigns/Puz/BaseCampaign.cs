using BRIREVAN.Levels;
using BRIREVAN.Serializers;
using BRIREVAN.Players.Jugo;

namespace BRIREVAN.Campaigns.Puz {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            // Puz has two campaigns, C1 and C2.
            CampaignCount = 2;
        }
        #endregion
    }
}
