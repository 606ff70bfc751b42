using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Poker
{
    /// <summary>
    /// A scored set of five cards and the player it belongs to.
    /// </summary>
    public class Hand
    {
        public Hand()
        {
            Id = PokerHand.NoHand;
            Cards = new List<TokenSerializer>();
        }

        /// <summary>
        /// What the cards make; a higher value is a better hand.
        /// </summary>
        public PokerHand Id { get; set; }

        public List<TokenSerializer> Cards { get; set; }

        /// <summary>
        /// Id of the player who owns the hand.
        /// </summary>
        public string Owner { get; set; }

        public override string ToString()
        {
            var notation = new CardNotationSerializer();
            return string.Format("{0} {1} [{2}]", Owner, Id, string.Join(" ", Cards.Select(card => notation.ToNotation(card)).ToArray()));
        }
    }
}
