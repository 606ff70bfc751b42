/*
 * Poker campaign C4; apart from its Id it is the LAN play campaign, with the same empty move and
 * controller handlers.
 */
using BRIREVAN.Events;
using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Poker {
    public class InternetPlayCampaign : LANPlayCampaign {
        #region Constructors

        public InternetPlayCampaign() {
        }
        #endregion

        #region Methods

        protected override string GetId() {
            return "C4";
        }


        #endregion
    }
}
