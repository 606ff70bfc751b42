using BRIREVAN.Campaigns;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when a move ends, to pass the turn.
    /// </summary>
    public class MoveEndEvent : Event
    {
        public ICampaign Campaign { get; set; }
    }
}
