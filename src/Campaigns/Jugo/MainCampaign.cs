/*
 * Sets up Jugo's campaign with Id C1, loading its data from Jugo/Campaigns/C1 and playing with
 * matching-region highlight and move validation before the base Build runs.
 */
using System.Collections.Generic;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Jugo {
    public class MainCampaign : BaseCampaign {
        #region Constructors

        public MainCampaign() : base() {
        }

        #endregion

        #region Methods

        protected override string GetId() {
            return "C1";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Jugo", "Campaigns", Id }.ToArray());
            Rules = GameRules.HighlightMatchingRegion | GameRules.MoveValidation;
            return base.Build();
        }

        #endregion
    }
}
