/*
 * Poker campaign C2; the Poker base Build runs first and the shared-hole-card rule is then ORed
 * onto its rules rather than replacing them.
 */
using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Poker {
    public class LocalPlayCampaign : BaseCampaign {
        #region Constructors

        public LocalPlayCampaign() {
        }

        #endregion

        #region Methods

        protected override string GetId() {
            return "C2";
        }

        protected override ICampaign Build() {
            base.Build();
            Rules |= GameRules.SharedHoleCard;
            return this;
        }

        #endregion
    }
}
