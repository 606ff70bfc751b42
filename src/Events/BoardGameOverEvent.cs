using BRIREVAN.Boards;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the board has no moves left.
    /// </summary>
    public class BoardGameOverEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }
    }
}
