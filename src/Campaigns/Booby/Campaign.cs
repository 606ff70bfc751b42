/*
 * Defines the two campaigns of this product, with ids C1 and C2, the ids CampaignButton builds
 * from its number. Each Build sets the resource path and rule flags before the base Build loads
 * metadata. FirstCampaign differs from the tutorial only by adding SwapInMatchAreaOnly.
 */
using System.Collections.Generic;
using UnityEngine;

using BRIREVAN.Levels;
using LitJson;
using BRIREVAN.Products;
using BRIREVAN.Players;
using BRIREVAN.Events;

namespace BRIREVAN.Campaigns.Booby
{
    public abstract class BaseCampaign : Campaign
    {
        /// <summary>
        /// The Campaign base constructor has already run Build before this line, so CampaignCount
        /// is set only after players and levels are built.
        /// </summary>
        public BaseCampaign()
        {
            CampaignCount = 2;
        }
    }

    public class FirstCampaign : BaseCampaign
    {
        public FirstCampaign() : base()
        {
        }

        protected override string GetId()
        {
            return "C2";
        }

        protected override ICampaign Build()
        {

            Path = string.Join("/", new List<string> { "Booby", "Campaigns", Id });

            Rules = GameRules.None;
            Rules |= GameRules.MoveValidation;
            Rules |= GameRules.SwapInMatchAreaOnly;
            Rules |= GameRules.HighlightMatchingRegion;

            return base.Build();
        }

    }

    public class TutorialCampaign : BaseCampaign
    {

        public TutorialCampaign() : base()
        {
        }

        protected override string GetId()
        {
            return "C1";
        }

        protected override ICampaign Build()
        {

            Path = string.Join("/", new List<string> { "Booby", "Campaigns", Id });

            Rules = GameRules.None;
            Rules |= GameRules.MoveValidation;
            Rules |= GameRules.HighlightMatchingRegion;

            return base.Build();
        }

    }
}
