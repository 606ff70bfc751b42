/*
 * Sets up the Core campaign with Id C1, whose data path is Core/Campaigns/C1 and whose rules are
 * move validation plus matching-region highlight, then hands off to the base Build.
 */
using System.Collections.Generic;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Core {
    public class TutorialCampaign : BaseCampaign {
        #region Constructors

        public TutorialCampaign() {
        }

        #endregion

        #region Methods

        protected override string GetId() {
            return "C1";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Core", "Campaigns", Id }.ToArray());
            Rules = GameRules.MoveValidation | GameRules.HighlightMatchingRegion;
            return base.Build();
        }

        #endregion
    }
}
