/*
 * Puz campaign C1, played in scene Puz1, with its data under Puz/Campaigns/C1 and no game rules
 * set before the base Build runs.
 */
using System.Collections.Generic;

using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Puz {
    public class FirstCampaign : BaseCampaign {
        #region Constructors

        public FirstCampaign() {
            Scene = "Puz1";
        }
        #endregion

        #region Methods

        protected override string GetId() {
            return "C1";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Puz", "Campaigns", Id }.ToArray());
            Rules = GameRules.None;
            return base.Build();
        }

        #endregion
    }
}
