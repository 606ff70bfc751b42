using LitJson;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;
using BRIREVAN.Players.Jugo;

namespace BRIREVAN.Campaigns.Jugo {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            // Jugo campaigns have one player in the scene "BoardJugo".
            Count = 1;
            Scene = "BoardJugo";
        }

        #endregion
    }
}
