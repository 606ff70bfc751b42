using BRIREVAN.Campaigns;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the current player may move.
    /// </summary>
    public class MoveStartEvent : Event
    {
        public ICampaign Campaign { get; set; }
    }
}
