using BRIREVAN.Campaigns;
using BRIREVAN.Levels;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a level is completed.
    /// </summary>
    public class BoardLevelUpEvent : Event
    {
        public ICampaign Campaign { get; set; }

        /// <summary>
        /// The completed level.
        /// </summary>
        public ILevel Level { get; set; }
    }
}
