using BRIREVAN.Boards;
using BRIREVAN.Boards.Poker;
using BRIREVAN.Campaigns;

namespace BRIREVAN.Events.Poker
{
    /// <summary>
    /// Raised for each hand found on the board.
    /// </summary>
    public class BoardHandEvent : Event
    {
        public IBoard Board { get; set; }

        public ICampaign Campaign { get; set; }

        public Hand Hand { get; set; }
    }
}
