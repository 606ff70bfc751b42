/*
 * Puz campaign C2, played in scene Bots1, with its data under Puz/Campaigns/C2 and no game rules
 * set before the base Build runs.
 */
using System.Collections.Generic;

using BRIREVAN.Events;
using BRIREVAN.Levels;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Puz {
    public class BotsCampaign : BaseCampaign {
        #region Constructors

        public BotsCampaign() {
            Scene = "Bots1";
        }
        #endregion

        #region Methods

        protected override string GetId() {
            return "C2";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Puz", "Campaigns", Id }.ToArray());
            Rules = GameRules.None;
            return base.Build();
        }

        #endregion
    }
}
