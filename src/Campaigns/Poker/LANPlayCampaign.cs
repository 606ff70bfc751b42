/*
 * Poker campaign C3, built like local play with a shared hole card, but with the move-resolved and
 * controller-initialized handlers overridden by empty bodies so those events do nothing here.
 */
using BRIREVAN.Events;
using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Poker {
    public class LANPlayCampaign : LocalPlayCampaign {
        #region Constructors

        public LANPlayCampaign() {
        }

        #endregion

        #region Methods

        protected override string GetId() {
            return "C3";
        }

        protected override void OnMoveResolved(MoveResolvedEvent e) {
            // For All LAN and Internet Play
        }

        protected override void OnGameControllerInitialized(GameControllerInitializedEvent e) {
            // For All LAN and Internet Play
        }

        #endregion
    }
}
