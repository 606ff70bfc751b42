using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Poker
{
    /// <summary>
    /// Scores five cards as a poker hand. Number is the rank (2 to 14, ace high; an ace also
    /// counts low in A-2-3-4-5) and Flavor the suit.
    /// </summary>
    public class HandEvaluator
    {
        /// <summary>
        /// The player holding most of the cards (the first to reach that count on a tie), or
        /// null when none is claimed.
        /// </summary>
        public string Owner(List<TokenSerializer> cards)
        {
            return cards
                .Where(card => card != null && !string.IsNullOrEmpty(card.Owner))
                .GroupBy(card => card.Owner)
                .OrderByDescending(group => group.Count())
                .Select(group => group.Key)
                .FirstOrDefault();
        }

        public Hand Evaluate(List<TokenSerializer> cards)
        {
            var hand = new Hand() { Cards = cards.ToList(), Owner = Owner(cards) };
            var present = cards.Where(card => card != null).ToList();
            if (present.Count != 5)
            {
                return hand;
            }

            // Counts of each rank, largest first: e.g. a full house gives 3, 2.
            List<int> counts = present.GroupBy(card => card.Number).Select(group => group.Count()).OrderByDescending(n => n).ToList();
            bool flush = present.Select(card => card.Flavor).Distinct().Count() == 1;
            List<int> ranks = present.Select(card => card.Number).OrderBy(n => n).ToList();
            bool distinct = counts.Count == 5;
            bool wheel = distinct && ranks.SequenceEqual(new[] { 2, 3, 4, 5, 14 });
            bool straight = distinct && (ranks[4] - ranks[0] == 4 || wheel);

            if (straight && flush)
            {
                hand.Id = ranks[0] == 10 ? PokerHand.RoyalFlush : PokerHand.StraightFlush;
            }
            else if (counts[0] == 5)
            {
                hand.Id = PokerHand.FiveOfAKind;
            }
            else if (counts[0] == 4)
            {
                hand.Id = PokerHand.FourOfAKind;
            }
            else if (counts[0] == 3 && counts[1] == 2)
            {
                hand.Id = PokerHand.FullHouse;
            }
            else if (flush)
            {
                hand.Id = PokerHand.Flush;
            }
            else if (straight)
            {
                hand.Id = PokerHand.Straight;
            }
            else if (counts[0] == 3)
            {
                hand.Id = PokerHand.ThreeOfAKind;
            }
            else if (counts[0] == 2 && counts[1] == 2)
            {
                hand.Id = PokerHand.TwoPair;
            }
            else if (counts[0] == 2)
            {
                hand.Id = PokerHand.Pair;
            }
            return hand;
        }
    }
}
