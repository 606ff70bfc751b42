using BRIREVAN.Boards;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Events
{
    /// <summary>
    /// Raised when the board changes state.
    /// </summary>
    public class BoardStateEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        /// <summary>
        /// The new state.
        /// </summary>
        public BoardState State { get; set; }
    }
}
