/*
 * Sets up the Core campaign with Id C2, whose data path is Core/Campaigns/C2 and whose rules add
 * swapping only inside the match area to move validation and matching-region highlight, before the
 * base Build runs.
 */
using System.Collections.Generic;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Core {
    public class FirstCampaign : BaseCampaign {
        #region Constructors

        public FirstCampaign() {
        }

        #endregion

        #region Methods

        protected override string GetId() {
            return "C2";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Core", "Campaigns", Id }.ToArray());
            Rules = GameRules.MoveValidation | GameRules.SwapInMatchAreaOnly | GameRules.HighlightMatchingRegion;
            return base.Build();
        }

        #endregion
    }
}
