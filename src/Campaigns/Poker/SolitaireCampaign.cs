/*
 * Poker campaign C1, using the Poker base setup unchanged apart from its Id.
 */
using LitJson;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Poker {
    public class SolitaireCampaign : BaseCampaign {
        #region Constructors

        public SolitaireCampaign() {
        }
        #endregion

        #region Methods

        protected override string GetId() {
            return "C1";
        }

        #endregion
    }
}
