/*
 * Configures the first Zen campaign with a fixed id, a content path under Zen/Campaigns, and the
 * move-validation and matching-region highlight rules.
 */
using System.Collections.Generic;
using BRIREVAN.Levels;

namespace BRIREVAN.Campaigns.Zen
{
    public class MainCampaign : BaseCampaign
    {
        public MainCampaign()
        {
           
        }

        protected override string GetId()
        {
            return "C1";
        }

        /// <summary>
        /// Ignores the kind argument and always goes to a campaign level.
        /// </summary>
        public override int GotoLevelIndex(int index, LevelKind kind = LevelKind.Campaign)
        {
            return base.GotoLevelIndex(index, LevelKind.Campaign);
        }

        protected override ICampaign Build()
        {
            // Joins "Zen", "Campaigns" and Id with slashes.
            Path = string.Join("/", new List<string> { "Zen", "Campaigns", Id }.ToArray());
            Rules = GameRules.None;
            Rules |= GameRules.MoveValidation;
            Rules |= GameRules.HighlightMatchingRegion;
            return base.Build();
        }
        
    }
}
