/*
 * Gives every Poker campaign a data path under Poker/Campaigns followed by its Id, and the
 * move-validation plus manual-selection rules; subclasses supply an Id and may adjust Rules after
 * calling this Build.
 */
using System.Collections.Generic;
using LitJson;

using UnityEngine;

using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Poker {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        public BaseCampaign() {
            // Poker has four campaigns, C1 to C4, all played in the scene "RoomPoker".
            CampaignCount = 4;
            Scene = "RoomPoker";
        }

        protected override ICampaign Build() {
            Path = string.Join("/", new List<string> { "Poker", "Campaigns", Id }.ToArray());
            Rules = GameRules.MoveValidation | GameRules.ManualSelection;
            return base.Build();
        }

        #endregion
    }
}
