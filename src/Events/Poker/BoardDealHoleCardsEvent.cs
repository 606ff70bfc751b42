using BRIREVAN.Boards;
using BRIREVAN.Players;
using BRIREVAN.Tokens;

namespace BRIREVAN.Events.Poker
{
    /// <summary>
    /// Raised when a hole card is dealt to a player.
    /// </summary>
    public class BoardDealHoleCardsEvent : Event
    {
        public IBoard Board { get; set; }

        /// <summary>
        /// The card dealt.
        /// </summary>
        public TokenSerializer TokenSerializer { get; set; }

        public IPlayer Player { get; set; }
    }
}
