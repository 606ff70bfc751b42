using BRIREVAN.Levels;
using BRIREVAN.Serializers;
using BRIREVAN.Players.Jugo;

namespace BRIREVAN.Campaigns.Puz {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            // Puz campaigns have two players.
            Count = 2;
        }
        #endregion
    }
}
