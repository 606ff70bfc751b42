using LitJson;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;
using BRIREVAN.Players.Jugo;

namespace BRIREVAN.Campaigns.Jugo {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            // Jugo has one campaign, played in the scene "BoardJugo".
            CampaignCount = 1;
            Scene = "BoardJugo";
        }

        #endregion
    }
}
