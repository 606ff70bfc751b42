using LitJson;

using UnityEngine;

using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Serializers;

namespace BRIREVAN.Campaigns.Core {
    public abstract class BaseCampaign : Campaign {
        #region Constructors

        /// <summary>
        /// Core campaigns have two players.
        /// </summary>
        public BaseCampaign() {
            Count = 2;
        }

        #endregion
    }
}
