using BRIREVAN.Campaigns;
using BRIREVAN.Players;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the campaign changes its current player.
    /// </summary>
    public class CampaignChangePlayerEvent : Event
    {
        public ICampaign Campaign { get; set; }

        /// <summary>
        /// The new current player.
        /// </summary>
        public IPlayer Player { get; set; }
    }
}
